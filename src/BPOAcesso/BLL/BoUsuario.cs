using System;
using TELVOVIO.Dados;
using TELVOVIO.BPOAcesso.DML;

namespace TELVOVIO.BPOAcesso.BLL
{
    /// <summary>
    /// Usuários do back office de um produto.
    /// </summary>
    public class BoUsuario
    {
        #region Construtores

        /// <summary>Os dois back offices usam a mesma tabela USUARIO.</summary>
        public BoUsuario(TiposAcesso.TipoProduto pTipoProduto)
        {
        }

        #endregion

        #region Metodos

        /// <summary>Usuário pelo login.</summary>
        public Usuario ConsultarUsuario_Login(string pLogin)
        {
            object objCodigo = AcessoDados.ConsultarEscalar("SELECT USCODUSU FROM USUARIO WHERE USLOGIN = @p0", pLogin);
            if (objCodigo == null)
            {
                throw new Exception(string.Format("Usuário {0} não cadastrado!", pLogin));
            }
            return new Usuario { CodigoUsuario = Convert.ToInt32(objCodigo) };
        }

        #endregion
    }
}
