-- Schema of frentecaixa_db: the tables and columns that Dados.cs reads.

create table sis_controle_instalacao (
    nome_computador varchar(100),
    programa varchar(100)
);

create table item (
    id_item serial primary key,
    codigo varchar(20),
    descricao varchar(100),
    preco numeric,
    preco_2 numeric,
    preco_3 numeric,
    preco_4 numeric,
    preco_5 numeric,
    registro_excluido char(1) not null default 'N'
);

create table local_estoque (
    id_local_estoque serial primary key,
    numero_tanque integer,
    denominacao varchar(100),
    id_item_tanque integer references item (id_item)
);

create table bomba_combustivel (
    id_bomba_combustivel serial primary key,
    numero integer,
    fabricante varchar(100)
);

create table bico_combustivel (
    id_bico_combustivel serial primary key,
    numero integer,
    codigo_bico_automacao varchar(10),
    denominacao varchar(100),
    nivel_preco integer,
    id_tanque integer references local_estoque (id_local_estoque),
    id_bomba_combustivel integer references bomba_combustivel (id_bomba_combustivel),
    registro_excluido char(1) not null default 'N'
);

create table sis_parametro (
    id_parametro varchar(200) primary key,
    valor_alfanumerico varchar(500)
);

create table sis_controle_versao (
    label_versao_atual varchar(50)
);
