/*
 * Loads employer employee records from an uploaded file. Each line must split on ';' into exactly
 * 21 positional fields, which map in order onto an EmpregadorFuncionario. A wrong column count
 * marks that line Inconsistente, stops the scan and throws. Otherwise all records are saved in one
 * call to BoEmpregadorFuncionario.IncluirFuncionarios. The same line collection is then walked
 * again to mark each line.
 */
using TELVOVIO.BPOBack.DML;
using System;
using TELVOVIO.BPOBack.BLL;
using TELVOVIO.BPOConsig.DML;
using TELVOVIO.BPOConsig.BLL;
using static TELVOVIO.BPOBack.DML.TiposBack;
using TELVOVIO.Util;

namespace TELVOVIO.BPOServ
{
    class LANTAVIAProcessarEmpregadorFuncionarios : ArquivosProcessamento
	{
        public void ProcessarArquivo(int pIdServico, string pChaveExterna, string pChaveExterna2, string pChaveExterna3, string pChaveExterna4, int pCodigoBackOffice, Arquivo pArquivo)
        {
            BoArquivos bo = new BoArquivos();
            LinhasArquivo linhas = bo.ConsultarDetalheArquivo(pArquivo.IdArquivo);
            EmpregadorFuncionarios empregadorFuncionarios = new EmpregadorFuncionarios();
            bool quebrou = false;
            // Lines are marked Processado only after every line parsed and the records were saved.
            foreach (LinhaArquivo linha in linhas)
            {
                String[] colunaArquivo = linha.Conteudo.Split(';');
                // The count is exact, so an extra trailing ';' yields 22 columns and the line is
                // rejected.
                if (colunaArquivo.Length != 21)
                {
                    bo.FinalizarProcessamentoLinha(pArquivo.IdArquivo, linha.NrLinha, StatusProcessamento.Inconsistente, "Layout inválido! A linha deve conter 21 colunas!");
                    quebrou = true;
                    // Parsing stops at the first bad line, and the records collected so far are
                    // discarded by the throw below.
                    break;
                }

                EmpregadorFuncionario empregadorFuncionario = new EmpregadorFuncionario();

                empregadorFuncionario.CodigoEmpregador = Convert.ToInt32(colunaArquivo[0]);
                empregadorFuncionario.CodigoOrgao = Convert.ToInt32(colunaArquivo[1]);
                // The raw CPF is passed through the CPF formatter before it is stored.
                empregadorFuncionario.CPF = CpfCNPJ.FormataCpfCNPJ(colunaArquivo[2], CpfCNPJ.TipoCPFCNPJ.TipoCPF);
                empregadorFuncionario.Matricula = colunaArquivo[3];
                empregadorFuncionario.Nome = colunaArquivo[4];
                // The birth date field is read with the ISO-style string converter, not with
                // Convert.ToDateTime.
                empregadorFuncionario.DataNascimento = Converter.StringToDatetimeISO(colunaArquivo[5]);
                empregadorFuncionario.CEP = colunaArquivo[6];
                empregadorFuncionario.Logradouro = colunaArquivo[7];
                empregadorFuncionario.LogradouroNR = colunaArquivo[8];
                empregadorFuncionario.Complemento = colunaArquivo[9];
                empregadorFuncionario.Bairro = colunaArquivo[10];
                empregadorFuncionario.Cidade = colunaArquivo[11];
                empregadorFuncionario.UF = colunaArquivo[12];
                empregadorFuncionario.DDDCEL = colunaArquivo[13];
                empregadorFuncionario.FoneCEL = colunaArquivo[14];
                empregadorFuncionario.Banco = colunaArquivo[15];
                empregadorFuncionario.Agencia = colunaArquivo[16];
                empregadorFuncionario.Conta = colunaArquivo[17];
                empregadorFuncionario.ContaDV = colunaArquivo[18];
                // Income and available margin are the only decimal fields. A bad numeric value in
                // any converted field throws here, and no line is marked.
                empregadorFuncionario.Renda = Converter.StringToDouble(colunaArquivo[19]);
                empregadorFuncionario.MargemDisponivel = Converter.StringToDouble(colunaArquivo[20]);
                empregadorFuncionarios.Add(empregadorFuncionario);
            }

            // An empty file reaches the second check because the loop never runs.
            if (quebrou)
            {
                throw new Exception("Arquivo inválido! O layout do arquivo deve conter 21 colunas!");
            }
            else if (empregadorFuncionarios.Count == 0)
            {
                throw new Exception("Não há funcionários no arquivo para processamento!");
            }

            BoEmpregadorFuncionario boEmpregadorFuncionario = new BoEmpregadorFuncionario();
            // pChaveExterna must hold an integer. The flag is true only for exactly "S"; "s", "N"
            // or null all give false.
            boEmpregadorFuncionario.IncluirFuncionarios(pArquivo.IdArquivo, Convert.ToInt32(pChaveExterna), pChaveExterna2 == "S", empregadorFuncionarios);

            // One FinalizarProcessamentoLinha call is made per line, so a file of 500 lines makes
            // 500 calls.
            foreach (LinhaArquivo linha in linhas)
            {
                bo.FinalizarProcessamentoLinha(pArquivo.IdArquivo, linha.NrLinha, StatusProcessamento.Processado, "Processado com sucesso!");
            }
        }
    }
}
