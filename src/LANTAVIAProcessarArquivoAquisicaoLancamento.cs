using System;
using TELVOVIO.BPOBack.DML;
using TELVOVIO.BPOBack.BLL;
using TELVOVIO.Util;

namespace TELVOVIO.BPOServ
{
    /// <summary>
    /// formato (uma operação adquirida por linha, 42 colunas; datas yyyy-MM-dd ou dd/MM/yyyy, valores 1234,56)
    ///     Nro Contrato; Cód. Empregador; Cód. Órgão; Cód. Loja; Cód. Produto;
    ///     Data base; Data 1º vencimento; Prazo; Taxa cliente (% a.m.); Valor parcela; Valor financiado;
    ///     Valor líquido cliente; Valor IOF; Valor TC; Nro autorização; Nro compromisso;
    ///     CPF; Nome; Matrícula; Data nascimento; Sexo (TiposBack.Sexo: 1 M, 2 F); Estado civil (TiposBack.EstadoCivil);
    ///     RG; Data emissão RG; Órgão emissor; UF RG; Naturalidade; UF naturalidade; Nome da mãe; Renda; E-mail;
    ///     Banco; Agência; Conta; DV conta;
    ///     CEP; Logradouro; Número; Complemento; Bairro; Cidade; UF
    /// </summary>
    class LANTAVIAProcessarArquivoAquisicaoLancamento : ArquivosProcessamento
    {
        /// <summary>
        /// Grava as operações do arquivo como Pendentes no lote do arquivo e agenda a efetivação
        /// (AquisicaoEfetivarLancamentos, ChaveExterna = id do arquivo).
        /// </summary>
        public void ProcessarArquivo(int pIdServico, string pChaveExterna, string pChaveExterna2, string pChaveExterna3, string pChaveExterna4, int pCodigoBackOffice, Arquivo pArquivo)
        {
            BoArquivos boArquivo = new BoArquivos();
            LinhasArquivo objLinhas = boArquivo.ConsultarDetalheArquivo(pArquivo.IdArquivo);
            AquisicaoOperacoes objOperacoes = new AquisicaoOperacoes();

            foreach (LinhaArquivo objLinha in objLinhas)
            {
                string[] colunas = objLinha.Conteudo.Split(';');
                if (colunas.Length != 42)
                {
                    boArquivo.FinalizarProcessamentoLinha(pArquivo.IdArquivo, objLinha.NrLinha, TiposBack.StatusProcessamento.Inconsistente, "Layout inválido! A linha deve conter 42 colunas!");
                    throw new Exception("Arquivo inválido! O layout do arquivo deve conter 42 colunas!");
                }

                objOperacoes.Add(new AquisicaoOperacao
                {
                    IDArquivo = pArquivo.IdArquivo,
                    NumeroLinha = objLinha.NrLinha,
                    StatusProcessamento = TiposBack.StatusProcessamento.Pendente,
                    NumeroOperacao = colunas[0],
                    CodigoEmpregador = Convert.ToInt32(colunas[1]),
                    CodigoOrgao = Convert.ToInt32(colunas[2]),
                    CodigoLoja = Convert.ToInt32(colunas[3]),
                    CodigoProduto = Convert.ToInt32(colunas[4]),
                    DataBase = Converter.StringToDatetimeISO(colunas[5]),
                    Data1Vcto = Converter.StringToDatetimeISO(colunas[6]),
                    Prazo = Convert.ToInt32(colunas[7]),
                    TaxaCL = Converter.StringToDouble(colunas[8]),
                    ValorParcela = Converter.StringToDouble(colunas[9]),
                    ValorFinanciado = Converter.StringToDouble(colunas[10]),
                    ValorLiquidoCliente = Converter.StringToDouble(colunas[11]),
                    ValorIOF = Converter.StringToDouble(colunas[12]),
                    ValorTC = Converter.StringToDouble(colunas[13]),
                    NumeroAutorizacao = colunas[14],
                    NumeroCompromisso = colunas[15],
                    DadosCliente = new AquisicaoCliente
                    {
                        CPF = colunas[16],
                        Nome = colunas[17],
                        Matricula = colunas[18],
                        DataDeNascimento = Converter.StringToDatetimeISO(colunas[19]),
                        Sexo = (TiposBack.Sexo)Convert.ToInt32(colunas[20]),
                        EstadoCivil = (TiposBack.EstadoCivil)Convert.ToInt32(colunas[21]),
                        RG = colunas[22],
                        DataEmissao = Converter.StringToDatetimeISO(colunas[23]),
                        OrgaoEmissor = colunas[24],
                        UFRG = colunas[25],
                        Naturalidade = colunas[26],
                        NaturalidadeUF = colunas[27],
                        NomeMae = colunas[28],
                        Renda = Converter.StringToDouble(colunas[29]),
                        Email = colunas[30],
                        Banco = colunas[31],
                        Agencia = colunas[32],
                        Conta = colunas[33],
                        DVConta = colunas[34],
                        Endereco = new AquisicaoEndereco { CEP = colunas[35], Logradouro = colunas[36], Numero = colunas[37], Complemento = colunas[38], Bairro = colunas[39], Cidade = colunas[40], UF = colunas[41] }
                    }
                });
            }

            if (objOperacoes.Count == 0)
            {
                throw new Exception("Não há operações no arquivo para processamento!");
            }

            new BoAquisicaoOperacao().IncluirAquisicaoOperacao(objOperacoes);
            foreach (LinhaArquivo objLinha in objLinhas)
            {
                boArquivo.FinalizarProcessamentoLinha(pArquivo.IdArquivo, objLinha.NrLinha, TiposBack.StatusProcessamento.Processado, "Operação incluída no lote!");
            }

            new BoServicos().IncluirServico(TiposBack.TipoServico.AquisicaoEfetivarLancamentos, 0, DateTime.Now, pArquivo.IdArquivo.ToString(), string.Empty, string.Empty, string.Empty, pCodigoBackOffice, pArquivo.UsuarioCaptura);
        }
    }
}
