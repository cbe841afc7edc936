-- BPOServ: schema SQLite, aplicado na primeira abertura de cada banco (TELVOVIO.Dados.AcessoDados).
-- Datas em texto 'yyyy-MM-dd HH:mm:ss'; status e tipos são os números dos enums de TiposBack.

-- Fila de serviços: o operador inclui uma linha com STATUS pendente; o agendador executa as devidas.
CREATE TABLE IF NOT EXISTS SERVICO (
    IDSERVICO      INTEGER PRIMARY KEY AUTOINCREMENT,
    TPSERVICO      INTEGER NOT NULL,                 -- TiposBack.TipoServico
    NRPROP         INTEGER NOT NULL DEFAULT 0,
    DTAGENDAMENTO  TEXT    NOT NULL,
    CHAVEEXTERNA   TEXT,
    CHAVEEXTERNA2  TEXT,
    CHAVEEXTERNA3  TEXT,
    CHAVEEXTERNA4  TEXT,
    CDBACKOFFICE   INTEGER NOT NULL DEFAULT 0,       -- 1 empréstimo, 2 cartão
    LOGINUSUARIO   TEXT,
    STATUS         INTEGER NOT NULL DEFAULT 1,       -- TiposBack.StatusProcessamento
    DTINICIO       TEXT,                             -- preenchida na primeira execução
    DTFIM          TEXT,
    MENSAGEM       TEXT
);

-- Retornos gravados por um serviço (ARQUIVO, NRSEQ, NMARQ...).
CREATE TABLE IF NOT EXISTS SERVICO_RETORNO (
    IDSERVICO      INTEGER NOT NULL,
    CHAVE          TEXT    NOT NULL,
    VALOR          TEXT
);

-- Arquivos registrados para captura e processamento.
CREATE TABLE IF NOT EXISTS ARQUIVO (
    IDARQUIVO      INTEGER PRIMARY KEY AUTOINCREMENT,
    TPARQUIVO      INTEGER NOT NULL,                 -- TiposBack.TipoArquivo
    NMARQUIVO      TEXT    NOT NULL,
    NRPROP         INTEGER NOT NULL DEFAULT 0,
    USUARIOCAPTURA TEXT,
    CHAVEEXTERNA   TEXT,
    CHAVEEXTERNA2  TEXT,
    CHAVEEXTERNA3  TEXT,
    CHAVEEXTERNA4  TEXT,
    DTINCLUSAO     TEXT,
    STATUS         INTEGER NOT NULL DEFAULT 1,
    MENSAGEM       TEXT,
    DTINICIO       TEXT,
    DTFIM          TEXT
);

-- Linhas capturadas de cada arquivo, com o status do processamento de cada uma.
CREATE TABLE IF NOT EXISTS ARQUIVO_LINHA (
    IDARQUIVO      INTEGER NOT NULL,
    NRLINHA        INTEGER NOT NULL,
    CONTEUDO       TEXT,
    STATUS         INTEGER NOT NULL DEFAULT 1,
    MENSAGEM       TEXT,
    PRIMARY KEY (IDARQUIVO, NRLINHA)
);

-- ===== dados de negocio =====
-- Convenções: datas TEXT 'yyyy-MM-dd HH:mm:ss'; valores/taxas REAL; códigos e enums INTEGER (valor numérico do enum).

-- Cadastros de referência (mantidos pelos operadores)
CREATE TABLE IF NOT EXISTS BANCO (
    BCCODBANCO  INTEGER NOT NULL PRIMARY KEY,
    BCNOMEBANCO TEXT,
    BCCNPJ      TEXT
);

CREATE TABLE IF NOT EXISTS FIDC (
    FDCODFIDC   INTEGER NOT NULL PRIMARY KEY,
    FDNOME      TEXT,
    FDCNPJ      TEXT,
    FDBANCO     TEXT,
    FDAGENCIA   TEXT,
    FDCONTA     TEXT                -- com dígito, ex. '12345-6'
);

CREATE TABLE IF NOT EXISTS FERIADO (
    FEDATA      TEXT NOT NULL PRIMARY KEY,  -- 'yyyy-MM-dd 00:00:00'
    FEDESCR     TEXT
);

CREATE TABLE IF NOT EXISTS USUARIO (
    USCODUSU    INTEGER NOT NULL PRIMARY KEY,
    USLOGIN     TEXT NOT NULL,
    USNOME      TEXT
);
CREATE UNIQUE INDEX IF NOT EXISTS UX_USUARIO_LOGIN ON USUARIO (USLOGIN);

-- Parâmetros: do back office (uma linha, PMID = 1) e de rotina (por back office: 1 empréstimo, 2 cartão)
CREATE TABLE IF NOT EXISTS PARAMETRO_BACKOFFICE (
    PMID            INTEGER NOT NULL PRIMARY KEY,
    PMTOKENVORTX    TEXT,
    PMURLVORTX      TEXT,
    PMTOKENMCC      TEXT,
    PMURLMCC        TEXT,
    PMDIRBCP        TEXT,
    PMDIRNAOPERT    TEXT,
    PMDTULTLIQCESS  TEXT            -- BoCessao.AtualizarDataUltimaLiquidacao
);

CREATE TABLE IF NOT EXISTS PARAMETRO_ROTINA (
    RTCODBKO    INTEGER NOT NULL,
    RTROTINA    TEXT NOT NULL,      -- 'RMCNAB_SANTANDER', 'ESTEIRA_PROPOSTA'
    RTNOMEPARAM TEXT NOT NULL,      -- 'NRSEQ', 'DIRREM', 'URL_WSESTEIRA', 'NRATIV_AUTAUXBR'...
    RTCONTEUDO  TEXT,
    PRIMARY KEY (RTCODBKO, RTROTINA, RTNOMEPARAM)
);

-- Rede de vendas, produtos e empregadores
CREATE TABLE IF NOT EXISTS PROMOTORA (
    PTCODPROMOT INTEGER NOT NULL PRIMARY KEY,
    PTNOME      TEXT,
    PTCODMATRIZ INTEGER             -- matriz (head office) da promotora
);

CREATE TABLE IF NOT EXISTS GERENTE (
    GRCODGER    INTEGER NOT NULL PRIMARY KEY,
    GRNOME      TEXT,
    GRCODPROMOT INTEGER
);

CREATE TABLE IF NOT EXISTS OPERADOR (
    ODCODOPER   INTEGER NOT NULL PRIMARY KEY,
    ODNOME      TEXT,
    ODCODGER    INTEGER
);

CREATE TABLE IF NOT EXISTS LOJA (
    LJCODLOJA   INTEGER NOT NULL PRIMARY KEY,
    LJNOME      TEXT,
    LJCODOPER   INTEGER             -- NULL: loja sem operador
);

CREATE TABLE IF NOT EXISTS PRODUTO (
    PDCODPROD   INTEGER NOT NULL PRIMARY KEY,
    PDNOME      TEXT,
    PDCODMODAL  INTEGER,
    PDCODBANCO  INTEGER             -- banco originador, copiado para OPCODBANCO
);

CREATE TABLE IF NOT EXISTS EMPREGADOR (
    EMCODEMP    INTEGER NOT NULL PRIMARY KEY,
    EMNOME      TEXT,
    EMTPDIAVCTO TEXT,               -- 'DC' dias corridos, outro valor: próximo dia útil
    EMDIACORTE  INTEGER,
    EMFXCAREN   INTEGER,
    EMDIAVCTO   INTEGER
);

CREATE TABLE IF NOT EXISTS EMPREGADOR_FUNCIONARIO (
    EMCODEMP    INTEGER NOT NULL,
    EFCPF       TEXT NOT NULL,
    EFCODORGAO  INTEGER,
    EFMATRICULA TEXT,
    EFNOME      TEXT,
    EFDTNASC    TEXT,
    EFCEP       TEXT,
    EFEND       TEXT,
    EFNREND     TEXT,
    EFCMPLTO    TEXT,
    EFBAIRRO    TEXT,
    EFCIDADE    TEXT,
    EFUF        TEXT,
    EFDDDCEL    TEXT,
    EFFONECEL   TEXT,
    EFBANCO     TEXT,
    EFAGENCIA   TEXT,
    EFCONTA     TEXT,
    EFDVCONTA   TEXT,
    EFRENDA     REAL,
    EFMARGEM    REAL,
    EFIDARQ     INTEGER,
    PRIMARY KEY (EMCODEMP, EFCPF)
);

-- Clientes, endereços e telefones
CREATE TABLE IF NOT EXISTS CLIENTE (
    CLCODCLI    INTEGER NOT NULL PRIMARY KEY,
    CLNOMECLI   TEXT,
    CLTPFJ      TEXT,               -- 'F' física, 'J' jurídica
    CLCPF       TEXT,
    CLMATRICULA TEXT,               -- matrícula/benefício no empregador
    CLDTNASC    TEXT,
    CLRG        TEXT,
    CLDTEMISRG  TEXT,
    CLORGEMIS   TEXT,
    CLUFRG      TEXT,
    CLNATURAL   TEXT,
    CLUFNATURAL TEXT,
    CLSEXO      INTEGER,            -- TiposCartao.Sexo
    CLESTCIVIL  INTEGER,            -- TiposCartao.EstadoCivil
    CLNOMEMAE   TEXT,
    CLRENDA     REAL,
    CLTPCONTA   INTEGER,            -- TiposCartao.TipoConta
    CLBANCO     TEXT,
    CLAGENCIA   TEXT,
    CLCONTA     TEXT,
    CLDVCONTA   TEXT,
    CLEMAIL     TEXT,
    CLLOGIN     TEXT,
    CLDTINC     TEXT
);

CREATE TABLE IF NOT EXISTS CLIENTE_ENDERECO (
    CLCODCLI    INTEGER NOT NULL,
    CETPEND     INTEGER NOT NULL,   -- TiposCartao.TipoEndereco
    CECEP       TEXT,
    CEEND       TEXT,
    CENREND     TEXT,
    CECMPLTO    TEXT,
    CEBAIRRO    TEXT,
    CECIDADE    TEXT,
    CEUF        TEXT,
    PRIMARY KEY (CLCODCLI, CETPEND)
);

CREATE TABLE IF NOT EXISTS CLIENTE_TELEFONE (
    CLCODCLI    INTEGER NOT NULL,
    CTTPFONE    INTEGER NOT NULL,   -- TiposCartao.TipoTelefone
    CTDDD       TEXT,
    CTNRFONE    TEXT,
    PRIMARY KEY (CLCODCLI, CTTPFONE)
);

-- Operações, beneficiários, parcelas e movimentos de parcela (baixas)
CREATE TABLE IF NOT EXISTS OPERACAO (
    OPNROPER        TEXT NOT NULL PRIMARY KEY,
    OPTPOPBKO       INTEGER,        -- TiposBack.TipoOperacaoBackOffice
    OPNRPROP        INTEGER,
    OPTPPROP        INTEGER,        -- TiposBack.TipoProposta
    OPCODCLI        INTEGER,
    OPCODBANCO      INTEGER,        -- banco originador (cedente nas cessões)
    OPCODPROD       INTEGER,
    OPCODMODAL      INTEGER,
    OPCODEMP        INTEGER,
    OPCODORGAO      INTEGER,        -- órgão = convênio nos filtros de cessão
    OPCODLOJA       INTEGER,
    OPCODOPER       INTEGER,        -- operador da loja
    OPCODGER        INTEGER,
    OPCODPROMOT     INTEGER,
    OPCODMATRIZ     INTEGER,
    OPCODTAB        TEXT,
    OPIDTAB         INTEGER,
    OPCODPROPON     INTEGER,
    OPCODUSU        INTEGER,
    OPDTBASE        TEXT,
    OPDTINC         TEXT,           -- data/hora em que a operação foi gravada
    OPDT1VCTO       TEXT,
    OPDTUVCTO       TEXT,
    OPDTCANC        TEXT,           -- NULL: ativa
    OPPRAZO         INTEGER,
    OPVLRSOL        REAL,
    OPVLRIOF        REAL,
    OPVLRFIN        REAL,
    OPVLRPARC       REAL,
    OPVLRBRUTO      REAL,
    OPVLRLIQ        REAL,
    OPVLRCOMPRA     REAL,
    OPVLRDESP       REAL,
    OPVLRTC         REAL,
    OPVLRCOMIS      REAL,
    OPVLRREFIN      REAL,
    OPCOEF          REAL,
    OPTXCLAM        REAL,
    OPTXCLAA        REAL,
    OPTXAPAM        REAL,
    OPTXAPAA        REAL,
    OPTXNOMAM       REAL,
    OPTXNOMAA       REAL,
    OPTXCETAM       REAL,
    OPTXCETAA       REAL,
    OPOPERCONS      TEXT,
    OPADE           TEXT,
    OPNRAUTORIZ     TEXT,
    OPNRCOMPROM     TEXT
);

CREATE TABLE IF NOT EXISTS OPERACAO_BENEFICIARIO (
    OPNROPER    TEXT NOT NULL,
    OBSEQ       INTEGER NOT NULL,
    OBTPBNF     INTEGER,            -- TiposBack.TipoBeneficiario
    OBNOME      TEXT,
    OBCPFCNPJ   TEXT,
    OBNRBCO     TEXT,
    OBNRAGE     TEXT,
    OBNRCC      TEXT,
    OBDVCC      TEXT,
    OBTPCONTA   INTEGER,            -- TiposBack.TipoConta
    OBVALOR     REAL,
    OBDTSTATUS  TEXT,
    OBCODLIB    INTEGER,
    PRIMARY KEY (OPNROPER, OBSEQ)
);

CREATE TABLE IF NOT EXISTS PARCELA (
    OPNROPER    TEXT NOT NULL,
    PANRPARC    INTEGER NOT NULL,
    PACNTRL     INTEGER NOT NULL DEFAULT 1,  -- controle: 1 na gravação, +1 a cada movimento
    PADTVCTO    TEXT,
    PAVLRPARC   REAL,               -- valor da parcela (PR + JR + IOC)
    PAVLRPR     REAL,
    PAVLRJR     REAL,
    PAVLRIOC    REAL,
    PADTVALINI  TEXT,
    PADT1JR     TEXT,
    PADT2JR     TEXT,
    PASLDPR     REAL,
    PASLDJR     REAL,
    PASLDRAP    REAL,
    PASLDMR     REAL,
    PASLDMLT    REAL,
    PASLDIOC    REAL,
    PASLDREM    REAL,               -- saldo em aberto; 0 = liquidada
    PADTLIQ     TEXT NOT NULL DEFAULT '2079-02-02 00:00:00',  -- Constantes.DataIndeterminada = em aberto
    PATPMOV     INTEGER NOT NULL DEFAULT 1,  -- TiposBack.TipoMovimentoParcela
    PADTPRORR   TEXT,               -- data do movimento da última alteração de vencimento
    PACODUSU    INTEGER,
    PRIMARY KEY (OPNROPER, PANRPARC)
);

CREATE TABLE IF NOT EXISTS PARCELA_MOVIMENTO (
    OPNROPER    TEXT NOT NULL,
    PANRPARC    INTEGER NOT NULL,
    PACNTRL     INTEGER NOT NULL,   -- controle que o movimento gerou na parcela
    PADTMOV     TEXT NOT NULL,
    PAVLRMOV    REAL NOT NULL,
    PACODHIST   INTEGER,            -- HistoricoFinanceiro.Codigo
    PATPBAIXA   INTEGER,            -- TiposBack.TipoMovimentoBaixa
    PAIDARQ     INTEGER,
    PANRLINHA   INTEGER,
    PACODUSUMOV INTEGER,
    PRIMARY KEY (OPNROPER, PANRPARC, PACNTRL)
);

-- Lote de aquisição (carregado pelo arquivo AquisicaoLancamento, efetivado por AquisicaoEfetivarLancamentos)
CREATE TABLE IF NOT EXISTS AQUISICAO_OPERACAO (
    AQIDARQ         INTEGER NOT NULL,
    AQNRLINHA       INTEGER NOT NULL,
    AQSTATUS        INTEGER NOT NULL,   -- TiposBack.StatusProcessamento (Pendente ao carregar)
    AQMSG           TEXT,
    AQNROPER        TEXT,
    AQCODEMP        INTEGER,
    AQCODORGAO      INTEGER,
    AQCODLOJA       INTEGER,
    AQCODPROD       INTEGER,
    AQDTBASE        TEXT,
    AQDT1VCTO       TEXT,
    AQPRAZO         INTEGER,
    AQTXCL          REAL,
    AQVLRPARC       REAL,
    AQVLRFIN        REAL,
    AQVLRLIQCLI     REAL,
    AQVLRIOF        REAL,
    AQVLRTC         REAL,
    AQNRAUTORIZ     TEXT,
    AQNRCOMPROM     TEXT,
    AQCPF           TEXT,
    AQNOME          TEXT,
    AQMATRICULA     TEXT,
    AQDTNASC        TEXT,
    AQSEXO          INTEGER,            -- TiposBack.Sexo
    AQESTCIVIL      INTEGER,            -- TiposBack.EstadoCivil
    AQRG            TEXT,
    AQDTEMISRG      TEXT,
    AQORGEMIS       TEXT,
    AQUFRG          TEXT,
    AQNATURAL       TEXT,
    AQUFNATURAL     TEXT,
    AQNOMEMAE       TEXT,
    AQRENDA         REAL,
    AQEMAIL         TEXT,
    AQBANCO         TEXT,
    AQAGENCIA       TEXT,
    AQCONTA         TEXT,
    AQDVCONTA       TEXT,
    AQCEP           TEXT,
    AQEND           TEXT,
    AQNREND         TEXT,
    AQCMPLTO        TEXT,
    AQBAIRRO        TEXT,
    AQCIDADE        TEXT,
    AQUF            TEXT,
    PRIMARY KEY (AQIDARQ, AQNRLINHA)
);

-- Conciliação de pagamentos do empregador
CREATE TABLE IF NOT EXISTS EMPREGADOR_CONCILIACAO (
    ECIDARQ     INTEGER NOT NULL,
    ECNRLINHA   INTEGER NOT NULL,
    ECNROPER    TEXT,
    ECNRPARC    INTEGER,
    ECVLRPAGO   REAL,
    ECVLRPARC   REAL,               -- valor da parcela no back office
    ECSTATUS    INTEGER,            -- TiposBack.StatusProcessamento
    ECMSG       TEXT,
    PRIMARY KEY (ECIDARQ, ECNRLINHA)
);

-- Cessões: cessão, operações por borderô, parcelas cedidas/recompradas, envios e liquidações VortX/MCC
CREATE TABLE IF NOT EXISTS CESSAO (
    CSNRCESS    TEXT NOT NULL PRIMARY KEY,
    CSCODFIDC   INTEGER,
    CSSISEXT    INTEGER,            -- TiposBack.TipoSistemaExternoCessao
    CSTPCESS    INTEGER,            -- TiposBack.TipoCessao
    CSTXMES     REAL                -- taxa mensal (%) do valor presente cedido
);

CREATE TABLE IF NOT EXISTS CESSAO_OPERACAO (
    CONRCESS    TEXT NOT NULL,
    CONROPER    TEXT NOT NULL,
    CONRSEQ     INTEGER NOT NULL,   -- borderô: cada lançamento na cessão recebe o próximo número
    CODTCESS    TEXT,
    COIDARQ     INTEGER,            -- arquivo do lançamento (0 manual)
    PRIMARY KEY (CONRCESS, CONROPER, CONRSEQ)
);

CREATE TABLE IF NOT EXISTS CESSAO_PARCELA (
    CONRCESS    TEXT NOT NULL,
    CONROPER    TEXT NOT NULL,
    CONRSEQ     INTEGER NOT NULL,
    CPNRPARC    INTEGER NOT NULL,
    CPVLRCED    REAL,
    CPDTCESS    TEXT,
    CPDTRECOMP  TEXT,               -- NULL: não recomprada
    CPIDARQREC  INTEGER,            -- arquivo da recompra (0 manual)
    PRIMARY KEY (CONRCESS, CONROPER, CONRSEQ, CPNRPARC)
);
-- uma parcela só pode estar cedida (não recomprada) uma vez
CREATE UNIQUE INDEX IF NOT EXISTS UX_CESSAO_PARCELA_CEDIDA ON CESSAO_PARCELA (CONROPER, CPNRPARC) WHERE CPDTRECOMP IS NULL;

CREATE TABLE IF NOT EXISTS CESSAO_VORTX (
    CVIDSERV    INTEGER NOT NULL,
    CONRCESS    TEXT NOT NULL,
    CONROPER    TEXT NOT NULL,
    CONRSEQ     INTEGER NOT NULL,
    CVSTATUS    INTEGER,            -- TiposBack.StatusProcessamento (Retorno / Erro)
    CVIDUNICO   TEXT,
    CVMSG       TEXT,
    CVDTINC     TEXT,
    PRIMARY KEY (CVIDSERV, CONRCESS, CONROPER, CONRSEQ)
);

CREATE TABLE IF NOT EXISTS CESSAO_MCC (
    CMIDSERV    INTEGER NOT NULL,
    CONRCESS    TEXT NOT NULL,
    CONROPER    TEXT NOT NULL,
    CONRSEQ     INTEGER NOT NULL,
    CMSTATUS    INTEGER,            -- TiposBack.StatusProcessamento (BPOCessaoPersistePendencia / BPOCessaoRejeitado)
    CMIDUNICO   TEXT,
    CMMSG       TEXT,
    CMDTINC     TEXT,
    PRIMARY KEY (CMIDSERV, CONRCESS, CONROPER, CONRSEQ)
);

CREATE TABLE IF NOT EXISTS CESSAO_VORTX_LIQUIDACAO (
    VLIDSERV    INTEGER NOT NULL,
    CONRCESS    TEXT NOT NULL,
    CONROPER    TEXT NOT NULL,
    CONRSEQ     INTEGER NOT NULL,
    PANRPARC    INTEGER NOT NULL,
    PACNTRL     INTEGER NOT NULL,   -- movimento (PARCELA_MOVIMENTO) enviado
    VLSTATUS    INTEGER,            -- TiposBack.StatusProcessamento
    VLIDUNICO   TEXT,
    VLMSG       TEXT,
    VLDTINC     TEXT,
    PRIMARY KEY (VLIDSERV, CONRCESS, CONROPER, CONRSEQ, PANRPARC, PACNTRL)
);

CREATE TABLE IF NOT EXISTS CESSAO_MCC_LIQUIDACAO (
    MLIDSERV    INTEGER NOT NULL,
    CONRCESS    TEXT NOT NULL,
    CONROPER    TEXT NOT NULL,
    CONRSEQ     INTEGER NOT NULL,
    PANRPARC    INTEGER NOT NULL,
    PACNTRL     INTEGER NOT NULL,
    MLSTATUS    INTEGER,
    MLIDUNICO   TEXT,
    MLMSG       TEXT,
    MLDTINC     TEXT,
    PRIMARY KEY (MLIDSERV, CONRCESS, CONROPER, CONRSEQ, PANRPARC, PACNTRL)
);

-- Registro das chamadas às APIs externas (BoBancoMaxima)
CREATE TABLE IF NOT EXISTS REQUISICAO_API (
    RQIDMSG     INTEGER NOT NULL PRIMARY KEY,
    RQNRPROP    INTEGER,
    RQLOGIN     TEXT,
    RQMETODO    INTEGER,            -- TiposCartao.MetodosAPI
    RQDESCR     TEXT,
    RQDTREQ     TEXT,
    RQRETORNO   TEXT,
    RQDTRET     TEXT
);

-- Propostas (empréstimo e cartão) e esteira
CREATE TABLE IF NOT EXISTS PROPOSTA (
    PRNRPROP    INTEGER NOT NULL PRIMARY KEY,
    PRCODBKO    INTEGER NOT NULL,   -- 1 empréstimo (BPOConsig), 2 cartão (BPOCartao)
    PRNROPER    TEXT,               -- contrato
    PRIDEXT     TEXT,               -- id externo (KardBank)
    PRCODCLI    INTEGER,
    PRCODATIV   INTEGER,            -- atividade atual na esteira (ATIVIDADE_ESTEIRA)
    PRDTATIV    TEXT,               -- entrada na atividade atual
    PRSITUACAO  TEXT,               -- situação da proposta
    PRDTSIT     TEXT,
    PRCODUSU    INTEGER             -- usuário da última ação de esteira
);
CREATE UNIQUE INDEX IF NOT EXISTS UX_PROPOSTA_CONTRATO ON PROPOSTA (PRNROPER) WHERE PRNROPER <> '';

CREATE TABLE IF NOT EXISTS PROPOSTA_PRODUTO (
    PRNRPROP    INTEGER NOT NULL PRIMARY KEY,
    PPVLRLIQ    REAL                -- valor líquido a pagar ao beneficiário
);

CREATE TABLE IF NOT EXISTS PROPOSTA_BENEFICIARIO (
    PRNRPROP    INTEGER NOT NULL PRIMARY KEY,
    PBNOMEBNF   TEXT,
    PBCGC       TEXT,               -- CPF/CNPJ do beneficiário
    PBNRBCO     TEXT,
    PBNRAGE     TEXT,
    PBNRCC      TEXT,
    PBDVCC      TEXT,
    PBTPCONTA   INTEGER             -- TiposCartao.TipoConta
);

CREATE TABLE IF NOT EXISTS PROPOSTA_DOCUMENTO (
    PRNRPROP    INTEGER NOT NULL,
    DPTPDOC     INTEGER NOT NULL,   -- TiposCartao.TipoDocumento
    DPNMARQ     TEXT NOT NULL,      -- arquivo em DiretorioGED/<proposta>/
    PRIMARY KEY (PRNRPROP, DPTPDOC, DPNMARQ)
);

CREATE TABLE IF NOT EXISTS PROPOSTA_OBSERVACAO (
    POIDOBS     INTEGER NOT NULL PRIMARY KEY,
    PRNRPROP    INTEGER NOT NULL,
    POTEXTO     TEXT,
    POCODUSU    INTEGER,
    POALERTA    INTEGER,            -- 4º parâmetro (bool) de IncluirObservacaoProposta
    PODTINC     TEXT
);

CREATE TABLE IF NOT EXISTS PROPOSTA_LIBERACAO (
    PLIDSERV    INTEGER NOT NULL,   -- serviço da remessa CNAB
    PRNRPROP    INTEGER NOT NULL,
    PLNRLIB     INTEGER,
    PLLOGIN     TEXT,
    PLVLRLIB    REAL,
    PLSTATUS    INTEGER,            -- TiposCartao.StatusProcessamento
    PLDTINC     TEXT,
    PLDTPAGTO   TEXT,
    PLVLRPAGO   REAL,
    PLCODRET    TEXT,
    PLMSG       TEXT,
    PLDTATU     TEXT,
    PRIMARY KEY (PLIDSERV, PRNRPROP)
);

CREATE TABLE IF NOT EXISTS ATIVIDADE_ESTEIRA (
    AECODBKO    INTEGER NOT NULL,
    AECODATIV   INTEGER NOT NULL,
    AEDESCR     TEXT,
    AEACAO      TEXT,               -- ação automática (código de ConverterTipoAcaoEsteira); vazio: nenhuma
    AEUSUEST    TEXT,               -- login do usuário da esteira para a ação automática
    AEMINPARADA INTEGER,            -- minutos na atividade para a proposta contar como parada
    PRIMARY KEY (AECODBKO, AECODATIV)
);

-- Comissões
CREATE TABLE IF NOT EXISTS COMISSAO (
    CCIDCOMIS   INTEGER NOT NULL PRIMARY KEY,
    CCCODPROMOT INTEGER NOT NULL,
    CCNROPER    TEXT,
    CCDTGER     TEXT,
    CCVLRCOMIS  REAL,
    CCDTBAIXA   TEXT,               -- NULL: em aberto
    CCDTESTORNO TEXT                -- NULL: não estornada
);

-- Dock FIDC (nomes das colunas = campos dos arquivos JSON da Dock)
CREATE TABLE IF NOT EXISTS DOCK_FIDC_MONETARIO (
    id_arquivo                  INTEGER NOT NULL,
    nr_linha                    INTEGER NOT NULL,
    data_importacao             TEXT,
    cpf                         TEXT,
    tipo_documento              TEXT,
    numero_controle             TEXT,
    valor                       TEXT,
    valor_futuro                TEXT,
    valor_cessao                TEXT,
    data_originacao             TEXT,
    data_primeiraparcela        TEXT,
    data_ultimaparcela          TEXT,
    numero_parcelas             TEXT,
    valor_parcelas              TEXT,
    data_emissao                TEXT,
    vencimento                  TEXT,
    valor_iof                   TEXT,
    taxajuros_remuneratorios    TEXT,
    taxajuros_mora              TEXT,
    multa                       TEXT,
    taxajuros_mensal            TEXT,
    taxajuros_anual             TEXT,
    cet_mensal                  TEXT,
    cet_anual                   TEXT,
    carencia_dias               TEXT,
    nome_estabelecimento        TEXT,
    PRIMARY KEY (id_arquivo, nr_linha)
);
CREATE UNIQUE INDEX IF NOT EXISTS UX_DOCK_FIDC_MONETARIO_NUMERO_CONTROLE ON DOCK_FIDC_MONETARIO (numero_controle);

CREATE TABLE IF NOT EXISTS DOCK_FIDC_PORTADOR (
    id_arquivo                  INTEGER NOT NULL,
    nr_linha                    INTEGER NOT NULL,
    data_importacao             TEXT,
    cpf                         TEXT,
    uf                          TEXT,
    nome                        TEXT,
    estado_civil                TEXT,
    sexo                        TEXT,
    nacionalidade               TEXT,
    nome_mae                    TEXT,
    nome_pai                    TEXT,
    data_nascimento             TEXT,
    naturalidade                TEXT,
    uf_naturalidade             TEXT,
    profissao                   TEXT,
    renda                       TEXT,
    nome_empresa                TEXT,
    ddd_residencial             TEXT,
    telefone_residencial        TEXT,
    ddd_celular                 TEXT,
    telefone_celular            TEXT,
    email                       TEXT,
    tipo_documento              TEXT,
    numero_documento            TEXT,
    orgao_emissor               TEXT,
    data_emissao                TEXT,
    uf_emissao                  TEXT,
    logradouro                  TEXT,
    numero                      TEXT,
    complemento                 TEXT,
    bairro                      TEXT,
    cidade                      TEXT,
    data_vencimento_cartao      TEXT,
    numero_cartao               TEXT,
    limite_global               TEXT,
    PRIMARY KEY (id_arquivo, nr_linha)
);

-- Contabilidade: datas contábeis, contas por tipo de evento, lançamentos
CREATE TABLE IF NOT EXISTS CONTABIL_DATA (
    CDDATA      TEXT NOT NULL PRIMARY KEY,  -- 'yyyy-MM-dd 00:00:00'
    CDSITUACAO  TEXT NOT NULL,      -- 'A' aberta, 'P' pré-fechada, 'F' fechada
    CDDTABERT   TEXT,
    CDDTPREFECH TEXT,
    CDDTFECH    TEXT
);

CREATE TABLE IF NOT EXISTS CONTABIL_EVENTO (
    EVCODEVT    INTEGER NOT NULL PRIMARY KEY,  -- TipoEventoContabil
    EVDESCR     TEXT,
    EVCTADEB    TEXT,
    EVCTACRED   TEXT
);

CREATE TABLE IF NOT EXISTS CONTABIL_LANCAMENTO (
    LCIDLANC    INTEGER NOT NULL PRIMARY KEY,
    LCDATA      TEXT NOT NULL,      -- data contábil (CONTABIL_DATA.CDDATA)
    LCCODEVT    INTEGER NOT NULL,
    LCCTADEB    TEXT NOT NULL,
    LCCTACRED   TEXT NOT NULL,
    LCVALOR     REAL NOT NULL,
    LCHIST      TEXT,
    LCNROPER    TEXT,
    LCNRPARC    INTEGER
);
