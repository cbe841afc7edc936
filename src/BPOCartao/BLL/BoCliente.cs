/*
 * Reads and writes card clients. ConsultarCliente_CPF maps each CLIENTE row for a CPF to a Cliente
 * holding only the code and the matrícula. IncluirCliente writes a client, its addresses and its
 * phones in one transaction, reading the new code between the parent insert and the child inserts.
 */
using System;
using System.Data;
using TELVOVIO.Dados;
using TELVOVIO.BPOCartao.DML;

namespace TELVOVIO.BPOCartao.BLL
{
    /// <summary>
    /// Clientes do cartão.
    /// </summary>
    public class BoCliente
    {
        #region Metodos

        /// <summary>Clientes com o CPF (um por matrícula/benefício).</summary>
        public Clientes ConsultarCliente_CPF(string pCPF)
        {
            // Tables[0] is the only result set. A CPF with no match gives an empty table and so an
            // empty list, never null.
            DataTable dtClientes = AcessoDados.ConsultarDataSet("SELECT CLCODCLI, CLMATRICULA FROM CLIENTE WHERE CLCPF = @p0 ORDER BY CLCODCLI", pCPF).Tables[0];

            Clientes objClientes = new Clientes();
            foreach (DataRow drCliente in dtClientes.Rows)
            {
                // Only CodigoCliente and the benefit number are filled; CLMATRICULA goes to
                // DadosEmpresa.NumeroBeneficio. Two rows for one CPF therefore give two Clientes
                // that differ there, and Convert.ToString turns a null matrícula into an empty
                // string.
                objClientes.Add(new Cliente
                {
                    CodigoCliente = Convert.ToInt32(drCliente["CLCODCLI"]),
                    DadosCliente = new DadosCliente { DadosEmpresa = new DadosEmpresa { NumeroBeneficio = Convert.ToString(drCliente["CLMATRICULA"]) } }
                });
            }
            return objClientes;
        }

        /// <summary>
        /// Grava o cliente com os seus endereços e telefones e devolve o código novo. Os parâmetros
        /// numerados são posições que a aquisição passa vazias, zeradas ou fixas.
        /// </summary>
        public int IncluirCliente(bool pIndicador01, string pNome, string pNome2, TiposCartao.TipoPessoa pTipoPessoa, string pCPF,
            DateTime pDataNascimento, string pRG, DateTime pDataEmissao, string pOrgaoEmissor, string pUFRG,
            string pNaturalidade, string pNaturalidadeUF, TiposCartao.Sexo pSexo, TiposCartao.EstadoCivil pEstadoCivil,
            TiposCartao.TipoResidencia pTipoResidencia, string pTexto16, bool pIndicador17, string pTexto18, string pNomeMae,
            TiposCartao.NaturezaOcupacao pNaturezaOcupacao, string pTexto21, DateTime pData22, double pValor23,
            string pTexto24, string pTexto25, string pTexto26, double pRenda, double pValor28, string pMatricula,
            string pTexto30, string pTexto31, string pTexto32, string pTexto33, string pTexto34, string pTexto35,
            string pTexto36, string pTexto37, TiposCartao.TipoConta pTipoConta, string pBanco, string pAgencia,
            string pConta, string pDVConta, string pTexto43, string pTexto44, string pTexto45, DateTime pData46,
            double pValor47, string pEmail, string pTexto49, TiposCartao.TipoInstalacao pTipoInstalacao,
            Enderecos pEnderecos, Telefones pTelefones, string pLoginUsuario)
        {
            // One AcessoDados instance carries the transaction for every statement below.
            using (AcessoDados objDados = new AcessoDados())
            {
                objDados.IniciarTransacao();
                // Fisica writes "F" and any other person type writes "J". Enums are stored as
                // their int values, and CLDTINC takes the local DateTime.Now.
                objDados.Executar("INSERT INTO CLIENTE (CLNOMECLI, CLTPFJ, CLCPF, CLMATRICULA, CLDTNASC, CLRG, CLDTEMISRG, CLORGEMIS, CLUFRG, CLNATURAL, CLUFNATURAL, CLSEXO, CLESTCIVIL, " +
                    "CLNOMEMAE, CLRENDA, CLTPCONTA, CLBANCO, CLAGENCIA, CLCONTA, CLDVCONTA, CLEMAIL, CLLOGIN, CLDTINC) " +
                    "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15, @p16, @p17, @p18, @p19, @p20, @p21, @p22)",
                    pNome, pTipoPessoa == TiposCartao.TipoPessoa.Fisica ? "F" : "J", pCPF, pMatricula, pDataNascimento, pRG, pDataEmissao, pOrgaoEmissor, pUFRG,
                    pNaturalidade, pNaturalidadeUF, (int)pSexo, (int)pEstadoCivil, pNomeMae, pRenda, (int)pTipoConta, pBanco, pAgencia, pConta, pDVConta,
                    pEmail, pLoginUsuario, DateTime.Now);
                // Read right after the CLIENTE insert and through the same objDados, because
                // last_insert_rowid() reports the latest insert on that connection and each
                // address or phone insert below would change it.
                int intCodigo = Convert.ToInt32(objDados.Escalar("SELECT last_insert_rowid()"));

                // A null pEnderecos or pTelefones makes foreach throw before Confirmar; empty
                // collections just add no rows.
                foreach (Endereco objEndereco in pEnderecos)
                {
                    objDados.Executar("INSERT INTO CLIENTE_ENDERECO (CLCODCLI, CETPEND, CECEP, CEEND, CENREND, CECMPLTO, CEBAIRRO, CECIDADE, CEUF) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8)",
                        intCodigo, (int)objEndereco.TipoEndereco, objEndereco.CEP, objEndereco.Logradouro, objEndereco.Numero, objEndereco.Complemento,
                        objEndereco.Bairro, objEndereco.Cidade, objEndereco.UF);
                }
                foreach (Telefone objTelefone in pTelefones)
                {
                    objDados.Executar("INSERT INTO CLIENTE_TELEFONE (CLCODCLI, CTTPFONE, CTDDD, CTNRFONE) VALUES (@p0, @p1, @p2, @p3)",
                        intCodigo, (int)objTelefone.TipoTelefone, objTelefone.DDD, objTelefone.NumeroTelefone);
                }
                // Reached only after every insert succeeded. The code is returned after the
                // commit, and the using block disposes objDados on the way out.
                objDados.Confirmar();
                return intCodigo;
            }
        }

        #endregion
    }
}
