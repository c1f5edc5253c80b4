-- Site 009 (DeltaGrid_v2_Imp): entities Validar and cat_zonas carry no AttEntidad and no
-- AttrParametro, so both call the default names with an empty table name ("_IU", "_Eliminar",
-- "_Obtener") and send no parameters. Their columns, titles and operations come from their web
-- configuration (DG_Cat_tipo_gral with configuracion_web, fields and operations, at the end). One "_Obtener" therefore feeds both grids: it returns the
-- columns of both tables, the n-th rule beside the n-th zone, and each grid reads its own columns.

create table validar (
    id_validar integer primary key,
    tec_tabla varchar(100),
    tec_campo varchar(100),
    tec_valor_minimo varchar(50),
    tec_descripcion_minimo varchar(200),
    tec_valor_maximo varchar(50),
    tec_descripcion_maximo varchar(200)
);

create table cat_zonas (
    tec_id_zona integer primary key,
    tec_descripcion_zona varchar(100)
);

create function _obtener()
returns table (tec_campo varchar, tec_valor_minimo varchar, tec_descripcion_minimo varchar, tec_tabla varchar, tec_valor_maximo varchar,
    tec_descripcion_maximo varchar, tec_id_zona integer, tec_descripcion_zona varchar)
language sql as $$
    select v.tec_campo, v.tec_valor_minimo, v.tec_descripcion_minimo, v.tec_tabla, v.tec_valor_maximo, v.tec_descripcion_maximo,
        z.tec_id_zona, z.tec_descripcion_zona
    from (select *, row_number() over (order by id_validar) n from validar) v
    full join (select *, row_number() over (order by tec_id_zona) n from cat_zonas) z on z.n = v.n
    order by coalesce(v.n, z.n);
$$;

-- With no parameter there is no row to write or remove.
create function _iu() returns void language sql as $$ select; $$;
create function _eliminar() returns void language sql as $$ select; $$;

insert into validar (id_validar, tec_tabla, tec_campo, tec_valor_minimo, tec_descripcion_minimo, tec_valor_maximo, tec_descripcion_maximo) values
    (1, 'cat_zonas', 'tec_id_zona', '1', 'La clave de zona debe ser mayor que cero', '99', 'La clave de zona no puede pasar de 99'),
    (2, 'cat_zonas', 'tec_descripcion_zona', '3', 'La descripción debe tener al menos 3 caracteres', '100', 'La descripción no puede pasar de 100 caracteres'),
    (3, 'cat_persona', 'edad', '18', 'La persona debe ser mayor de edad', '99', 'La edad no puede pasar de 99 años'),
    (4, 'compra_detalle', 'cantidad', '1', 'La cantidad mínima es 1', '500', 'La cantidad máxima es 500');

insert into cat_zonas (tec_id_zona, tec_descripcion_zona) values
    (1, 'Zona Norte'), (2, 'Zona Centro'), (3, 'Zona Sur'), (4, 'Zona Occidente');

-- Web configuration of both grids (the entities have no attributes to draw from), as the admin
-- screen FrmCamposTabla keeps it: the rules' fields with their titles, the zones' fields as
-- "Importar columnas tabla" writes them from cat_zonas, and operation 5 (select) on both.
insert into dg_cat_tipo_gral (id_tipo_gral, nombre, tabla, tipoentidad, es_general, consulta, llaves_tabla, manejar_users,
    configuracion_web, registros_por_pag, titulo, guardar_lista_en_cache, actualizar_al_filtrar, upanel_en_edicion) values
    (20, 'Validaciones', 'validar', 'DeltaGrid_v2_Imp.Entidades.Validar', false, null, null, false, true, 10, 'Validaciones', true, false, true),
    (21, 'Zonas', 'cat_zonas', 'DeltaGrid_v2_Imp.Entidades.cat_zonas', false, null, 'tec_id_zona', false, true, 10, 'Zonas', true, false, true);

insert into dg_cat_campo_tecnico (id_campo, id_tipo_gral, nombre, titulo, id_tipo_columna, tamanio, orden, mostrar_tabla, editable,
    requerido, solo_lectura, es_virtual, es_dinamico) values
    (200, 20, 'tec_tabla', 'Tabla', 1, 100, 1, true, true, false, false, false, false),
    (201, 20, 'tec_campo', 'Campo', 1, 100, 2, true, true, false, false, false, false),
    (202, 20, 'tec_valor_minimo', 'Mínimo', 1, 50, 3, true, true, false, false, false, false),
    (203, 20, 'tec_descripcion_minimo', 'Mensaje del mínimo', 1, 200, 4, true, true, false, false, false, false),
    (204, 20, 'tec_valor_maximo', 'Máximo', 1, 50, 5, true, true, false, false, false, false),
    (205, 20, 'tec_descripcion_maximo', 'Mensaje del máximo', 1, 200, 6, true, true, false, false, false, false),
    (206, 21, 'tec_id_zona', 'tec_id_zona', 2, 0, 1, true, true, true, false, false, false),
    (207, 21, 'tec_descripcion_zona', 'tec_descripcion_zona', 1, 100, 2, true, true, false, false, false, false);

insert into dg_operaciones_tipo (id_tipo_gral, id_operacion) values (20, 5), (21, 5);
