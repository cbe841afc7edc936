using TELVOVIO.BPOBack.DML;
using System;
using TELVOVIO.BPOBack.BLL;
using TELVOVIO.BPOConsig.DML;
using TELVOVIO.BPOConsig.BLL;
using static TELVOVIO.BPOBack.DML.TiposBack;
using TELVOVIO.Util;

namespace TELVOVIO.BPOServ
{
    /// <summary>
    /// Imports employee records from an employer file: every line must split into exactly 21
    /// semicolon-separated columns before anything is saved.
    /// </summary>
    class LANTAVIAProcessarEmpregadorFuncionarios : ArquivosProcessamento
	{
        public void ProcessarArquivo(int pIdServico, string pChaveExterna, string pChaveExterna2, string pChaveExterna3, string pChaveExterna4, int pCodigoBackOfice, Arquivo pArquivo)
        {
            BoArquivos bo = new BoArquivos();
            LinhasArquivo linhas = bo.ConsultarDetalheArquivo(pArquivo.IdArquivo);
            EmpregadorFuncionarios empregadorFuncionarios = new EmpregadorFuncionarios();
            bool quebrou = false;
            // Lines are marked Processado only after every line parsed and the records were saved.
            foreach (LinhaArquivo linha in linhas)
            {
                String[] colunaArquivo = linha.Conteudo.Split(';');
                // A value containing a semicolon shifts the count and fails the whole file; there
                // is no quoting.
                if (colunaArquivo.Length != 21)
                {
                    bo.FinalizarProcessamentoLinha(pArquivo.IdArquivo, linha.NrLinha, StatusProcessamento.Inconsistente, "Layout inválido! A linha deve conter 21 colunas!");
                    quebrou = true;
                    // Stops at the first bad line; later lines get no status at all.
                    break;
                }

                EmpregadorFuncionario empregadorFuncionario = new EmpregadorFuncionario();

                // Convert.ToInt32 throws on a non-numeric code, which escapes the loop with no
                // line status recorded.
                empregadorFuncionario.CodigoEmpregador = Convert.ToInt32(colunaArquivo[0]);
                empregadorFuncionario.CodigoOrgao = Convert.ToInt32(colunaArquivo[1]);
                empregadorFuncionario.CPF = CpfCNPJ.FormataCpfCNPJ(Convert.ToString(colunaArquivo[2]), CpfCNPJ.TipoCPFCNPJ.TipoCPF);
                empregadorFuncionario.Matricula = Convert.ToString(colunaArquivo[3]);
                empregadorFuncionario.Nome = Convert.ToString(colunaArquivo[4]);
                empregadorFuncionario.DataNascimento = Converter.StringToDatetimeISO(colunaArquivo[5]);
                empregadorFuncionario.CEP = Convert.ToString(colunaArquivo[6]);
                empregadorFuncionario.Logradouro = Convert.ToString(colunaArquivo[7]);
                empregadorFuncionario.LogradouroNR = Convert.ToString(colunaArquivo[8]);
                empregadorFuncionario.Complemento = Convert.ToString(colunaArquivo[9]);
                empregadorFuncionario.Bairro = Convert.ToString(colunaArquivo[10]);
                empregadorFuncionario.Cidade = Convert.ToString(colunaArquivo[11]);
                empregadorFuncionario.UF = Convert.ToString(colunaArquivo[12]);
                empregadorFuncionario.DDDCEL = Convert.ToString(colunaArquivo[13]);
                empregadorFuncionario.FoneCEL = Convert.ToString(colunaArquivo[14]);
                empregadorFuncionario.Banco = Convert.ToString(colunaArquivo[15]);
                empregadorFuncionario.Agencia = Convert.ToString(colunaArquivo[16]);
                empregadorFuncionario.Conta = Convert.ToString(colunaArquivo[17]);
                empregadorFuncionario.ContaDV = Convert.ToString(colunaArquivo[18]);
                empregadorFuncionario.Renda = Convert.ToDouble(Converter.StringToDouble(colunaArquivo[19]));
                empregadorFuncionario.MargemDisponivel = Convert.ToDouble(Converter.StringToDouble(colunaArquivo[20]));
                empregadorFuncionarios.Add(empregadorFuncionario);
            }

            if (quebrou)
            {
                throw new Exception("Arquivo inválido! O layout do arquivo deve conter 21 colunas!");
            }
            else if (empregadorFuncionarios.Count == 0)
            {
                throw new Exception("Não há funcionários no arquivo para processamento!");
            }

            BoEmpregadorFuncionario boEmpregadorFuncionario = new BoEmpregadorFuncionario();
            // pChaveExterna must be an integer string; pChaveExterna2 acts as a flag that is true
            // only for exactly "S", so "s" or null read as false.
            boEmpregadorFuncionario.IncluirFuncionarios(pArquivo.IdArquivo, Convert.ToInt32(pChaveExterna), pChaveExterna2 == "S", empregadorFuncionarios);

            foreach (LinhaArquivo linha in linhas)
            {
                bo.FinalizarProcessamentoLinha(pArquivo.IdArquivo, linha.NrLinha, StatusProcessamento.Processado, "Processado com sucesso!");
            }
        }
    }
}
