-- Control tables (DG_*) and one function per stored procedure the control entities call
-- (Delta_entidad.EntidadesControl; names from PerConfig: {TablaBase}_IU, _Eliminar, _Obtener).
-- Parameters are the properties whose AttrParametro lists the call; every one has a default, so a
-- call may leave any of them out. In the _Obtener functions a NULL (or 0) key means "no filter":
-- the same function serves the one-row read and the list.

create table dg_cat_editor (
    id_editor smallint primary key,
    nombre varchar(100),
    ensamblado varchar(100),
    editor varchar(100),
    propiedad_valor varchar(100),
    grid_ensamblado varchar(100),
    grid_editor varchar(100),
    grid_formato varchar(100),
    valores_propiedades varchar(1000)
);

create table dg_cat_tipo_columna (
    id_tipo_columna smallint primary key,
    nombre_tipo varchar(100),
    tipo_codigo varchar(100),
    tipo_bd varchar(100),
    regex_validacion varchar(100),
    texto_regex varchar(100),
    estilo varchar(20),
    data_source varchar(1000),
    listado_fijo boolean default false,
    campo_valor varchar(100),
    parametros varchar(100),
    campo_texto varchar(100),
    id_editor smallint
);

create table dg_cat_filtro_campo (
    id_cat_filtro_campo smallint primary key,
    id_editor smallint,
    nombre varchar(50),
    operacion varchar(50),
    tomar_valor_grid boolean default false
);

create table dg_cat_operaciones (
    id_operacion smallint primary key,
    nombre varchar(50)
);

create table dg_cat_tipo_gral (
    id_tipo_gral smallint primary key,
    nombre varchar(100),
    tabla varchar(100),
    tipoentidad varchar(200),
    es_general boolean default false,
    consulta varchar(100),
    llaves_tabla varchar(50),
    manejar_users boolean default false,
    configuracion_web boolean default false,
    registros_por_pag smallint default 0,
    titulo varchar(200),
    guardar_lista_en_cache boolean default true,
    actualizar_al_filtrar boolean default false,
    upanel_en_edicion boolean default true
);

create table dg_cat_campo_tecnico (
    id_campo integer primary key,
    id_tipo_gral smallint not null,
    nombre varchar(100),
    titulo varchar(100),
    dependencia varchar(100),
    comentario varchar(100),
    columna_doc varchar(10),
    id_tipo_columna smallint,
    id_cat_filtro_campo smallint,
    tamanio smallint default 0,
    orden smallint default 0,
    mostrar_tabla boolean default true,
    editable boolean default true,
    requerido boolean default false,
    solo_lectura boolean default false,
    es_virtual boolean default false,
    es_dinamico boolean default false
);

create table dg_operaciones_tipo (
    id_tipo_gral smallint,
    id_operacion smallint,
    primary key (id_tipo_gral, id_operacion)
);

create table dg_tablas_gral (
    id_tabla_gral integer primary key,
    id_tipo_gral smallint not null,
    dato xml,
    referencia1 varchar(50),
    folio integer default 0,
    fecha timestamp default now(),
    fechamodificacion timestamp
);

-- ===== DG_Cat_tipo_gral =====
create function dg_cat_tipo_gral_iu(id_tipo_gral smallint default null, nombre varchar default null, tabla varchar default null,
    tipoentidad varchar default null, es_general boolean default null, consulta varchar default null, llaves_tabla varchar default null,
    manejar_users boolean default null, configuracion_web boolean default null, registros_por_pag smallint default null,
    titulo varchar default null, guardar_lista_en_cache boolean default null, actualizar_al_filtrar boolean default null,
    upanel_en_edicion boolean default null) returns void language plpgsql as $$
#variable_conflict use_column
declare v_id smallint := dg_cat_tipo_gral_iu.id_tipo_gral;
begin
    if coalesce(v_id, 0) <= 0 then
        select coalesce(max(id_tipo_gral), 0) + 1 into v_id from dg_cat_tipo_gral;
    end if;
    insert into dg_cat_tipo_gral (id_tipo_gral, nombre, tabla, tipoentidad, es_general, consulta, llaves_tabla, manejar_users,
        configuracion_web, registros_por_pag, titulo, guardar_lista_en_cache, actualizar_al_filtrar, upanel_en_edicion)
    values (v_id, dg_cat_tipo_gral_iu.nombre, dg_cat_tipo_gral_iu.tabla, nullif(dg_cat_tipo_gral_iu.tipoentidad, ''),
        dg_cat_tipo_gral_iu.es_general, dg_cat_tipo_gral_iu.consulta, dg_cat_tipo_gral_iu.llaves_tabla, dg_cat_tipo_gral_iu.manejar_users,
        dg_cat_tipo_gral_iu.configuracion_web, dg_cat_tipo_gral_iu.registros_por_pag, dg_cat_tipo_gral_iu.titulo,
        dg_cat_tipo_gral_iu.guardar_lista_en_cache, dg_cat_tipo_gral_iu.actualizar_al_filtrar, dg_cat_tipo_gral_iu.upanel_en_edicion)
    on conflict (id_tipo_gral) do update set nombre = excluded.nombre, tabla = excluded.tabla, tipoentidad = excluded.tipoentidad,
        es_general = excluded.es_general, consulta = excluded.consulta, llaves_tabla = excluded.llaves_tabla,
        manejar_users = excluded.manejar_users, configuracion_web = excluded.configuracion_web,
        registros_por_pag = excluded.registros_por_pag, titulo = excluded.titulo, guardar_lista_en_cache = excluded.guardar_lista_en_cache,
        actualizar_al_filtrar = excluded.actualizar_al_filtrar, upanel_en_edicion = excluded.upanel_en_edicion;
end $$;

-- A type goes with its fields and operations.
create function dg_cat_tipo_gral_eliminar(id_tipo_gral smallint default null) returns void language sql as $$
    delete from dg_cat_campo_tecnico where id_tipo_gral = dg_cat_tipo_gral_eliminar.id_tipo_gral;
    delete from dg_operaciones_tipo where id_tipo_gral = dg_cat_tipo_gral_eliminar.id_tipo_gral;
    delete from dg_cat_tipo_gral where id_tipo_gral = dg_cat_tipo_gral_eliminar.id_tipo_gral;
$$;

-- A key > 0 picks that row; otherwise the CLR full name does; with neither, NULL/0 lists all rows
-- and a negative key (the grid's "none", -1) gives no row.
create function dg_cat_tipo_gral_obtener(tipoentidad varchar default null, id_tipo_gral smallint default null)
returns table (id_tipo_gral smallint, nombre varchar, tabla varchar, "tipoEntidad" varchar, es_general boolean, consulta varchar,
    llaves_tabla varchar, manejar_users boolean, configuracion_web boolean, registros_por_pag smallint, titulo varchar,
    guardar_lista_en_cache boolean, actualizar_al_filtrar boolean, upanel_en_edicion boolean)
language sql as $$
    select t.id_tipo_gral, t.nombre, t.tabla, t.tipoentidad, t.es_general, t.consulta, t.llaves_tabla, t.manejar_users,
        t.configuracion_web, t.registros_por_pag, t.titulo, t.guardar_lista_en_cache, t.actualizar_al_filtrar, t.upanel_en_edicion
    from dg_cat_tipo_gral t
    where (dg_cat_tipo_gral_obtener.id_tipo_gral > 0 and t.id_tipo_gral = dg_cat_tipo_gral_obtener.id_tipo_gral)
       or (coalesce(dg_cat_tipo_gral_obtener.id_tipo_gral, 0) <= 0 and t.tipoentidad = nullif(dg_cat_tipo_gral_obtener.tipoentidad, ''))
       or (coalesce(dg_cat_tipo_gral_obtener.id_tipo_gral, 0) = 0 and nullif(dg_cat_tipo_gral_obtener.tipoentidad, '') is null)
    order by t.id_tipo_gral;
$$;

-- ===== DG_Cat_campo_tecnico =====
-- es_dinamico is not a parameter (its AttrParametro lists no call): a new field is not dynamic,
-- an update keeps the flag.
create function dg_cat_campo_tecnico_iu(id_campo integer default null, nombre varchar default null, titulo varchar default null,
    id_tipo_columna smallint default null, columna_doc varchar default null, id_cat_filtro_campo smallint default null,
    id_tipo_gral smallint default null, mostrar_tabla boolean default null, editable boolean default null, requerido boolean default null,
    solo_lectura boolean default null, es_virtual boolean default null, tamanio smallint default null, dependencia varchar default null,
    comentario varchar default null, orden smallint default null) returns void language plpgsql as $$
#variable_conflict use_column
declare v_id integer := dg_cat_campo_tecnico_iu.id_campo;
begin
    if coalesce(v_id, 0) <= 0 then
        select coalesce(max(id_campo), 0) + 1 into v_id from dg_cat_campo_tecnico;
    end if;
    insert into dg_cat_campo_tecnico (id_campo, id_tipo_gral, nombre, titulo, dependencia, comentario, columna_doc, id_tipo_columna,
        id_cat_filtro_campo, tamanio, orden, mostrar_tabla, editable, requerido, solo_lectura, es_virtual)
    values (v_id, dg_cat_campo_tecnico_iu.id_tipo_gral, dg_cat_campo_tecnico_iu.nombre, dg_cat_campo_tecnico_iu.titulo,
        dg_cat_campo_tecnico_iu.dependencia, dg_cat_campo_tecnico_iu.comentario, dg_cat_campo_tecnico_iu.columna_doc,
        dg_cat_campo_tecnico_iu.id_tipo_columna, dg_cat_campo_tecnico_iu.id_cat_filtro_campo, dg_cat_campo_tecnico_iu.tamanio,
        dg_cat_campo_tecnico_iu.orden, dg_cat_campo_tecnico_iu.mostrar_tabla, dg_cat_campo_tecnico_iu.editable,
        dg_cat_campo_tecnico_iu.requerido, dg_cat_campo_tecnico_iu.solo_lectura, dg_cat_campo_tecnico_iu.es_virtual)
    on conflict (id_campo) do update set id_tipo_gral = excluded.id_tipo_gral, nombre = excluded.nombre, titulo = excluded.titulo,
        dependencia = excluded.dependencia, comentario = excluded.comentario, columna_doc = excluded.columna_doc,
        id_tipo_columna = excluded.id_tipo_columna, id_cat_filtro_campo = excluded.id_cat_filtro_campo, tamanio = excluded.tamanio,
        orden = excluded.orden, mostrar_tabla = excluded.mostrar_tabla, editable = excluded.editable, requerido = excluded.requerido,
        solo_lectura = excluded.solo_lectura, es_virtual = excluded.es_virtual;
end $$;

-- One field by its key; with no key, every field of the type.
create function dg_cat_campo_tecnico_eliminar(id_campo integer default null, id_tipo_gral smallint default null) returns void language sql as $$
    delete from dg_cat_campo_tecnico c
    where c.id_campo = dg_cat_campo_tecnico_eliminar.id_campo
       or (coalesce(dg_cat_campo_tecnico_eliminar.id_campo, 0) <= 0 and c.id_tipo_gral = dg_cat_campo_tecnico_eliminar.id_tipo_gral);
$$;

create function dg_cat_campo_tecnico_obtener(id_campo integer default null, id_tipo_gral smallint default null)
returns table (id_campo integer, id_tipo_gral smallint, nombre varchar, titulo varchar, dependencia varchar, comentario varchar,
    columna_doc varchar, id_tipo_columna smallint, id_cat_filtro_campo smallint, tamanio smallint, orden smallint, mostrar_tabla boolean,
    editable boolean, requerido boolean, solo_lectura boolean, es_virtual boolean, es_dinamico boolean,
    nombre_tipo_columna varchar, nombre_tipo_gral varchar, nombre_filtro varchar)
language sql as $$
    select c.id_campo, c.id_tipo_gral, c.nombre, c.titulo, c.dependencia, c.comentario, c.columna_doc, c.id_tipo_columna,
        c.id_cat_filtro_campo, c.tamanio, c.orden, c.mostrar_tabla, c.editable, c.requerido, c.solo_lectura, c.es_virtual, c.es_dinamico,
        tc.nombre_tipo, tg.nombre, f.nombre
    from dg_cat_campo_tecnico c
    left join dg_cat_tipo_columna tc on tc.id_tipo_columna = c.id_tipo_columna
    left join dg_cat_tipo_gral tg on tg.id_tipo_gral = c.id_tipo_gral
    left join dg_cat_filtro_campo f on f.id_cat_filtro_campo = c.id_cat_filtro_campo
    where (coalesce(dg_cat_campo_tecnico_obtener.id_campo, 0) = 0 or c.id_campo = dg_cat_campo_tecnico_obtener.id_campo)
      and (coalesce(dg_cat_campo_tecnico_obtener.id_tipo_gral, 0) = 0 or c.id_tipo_gral = dg_cat_campo_tecnico_obtener.id_tipo_gral)
    order by c.id_tipo_gral, c.orden, c.id_campo;
$$;

-- "Importar columnas tabla": one field per column of the type's table (DG_Cat_tipo_gral.tabla)
-- that the type does not have yet, with the column type matching the column's data type.
create function dg_cat_campo_tecnico_importartabla(id_tipo_gral integer default null) returns void language sql as $$
    insert into dg_cat_campo_tecnico (id_campo, id_tipo_gral, nombre, titulo, id_tipo_columna, tamanio, orden, mostrar_tabla, editable,
        requerido, solo_lectura, es_virtual, es_dinamico)
    select (select coalesce(max(id_campo), 0) from dg_cat_campo_tecnico) + row_number() over (order by col.ordinal_position),
        t.id_tipo_gral, col.column_name, col.column_name,
        case when col.data_type in ('smallint', 'integer', 'bigint') then 2
             when col.data_type in ('double precision', 'real', 'numeric') then 3
             when col.data_type like 'timestamp%' or col.data_type = 'date' then 4
             when col.data_type = 'boolean' then 5
             else 1 end,
        coalesce(col.character_maximum_length, 0), col.ordinal_position, true, true, col.is_nullable = 'NO', false, false, false
    from dg_cat_tipo_gral t
    join information_schema.columns col on col.table_schema = current_schema() and col.table_name = lower(t.tabla)
    where t.id_tipo_gral = dg_cat_campo_tecnico_importartabla.id_tipo_gral and col.column_name <> 'campos_user'
      and not exists (select 1 from dg_cat_campo_tecnico c where c.id_tipo_gral = t.id_tipo_gral and c.nombre = col.column_name);
$$;

-- ===== DG_Cat_editor =====
create function dg_cat_editor_iu(inout id_editor smallint default null, nombre varchar default null, ensamblado varchar default null,
    editor varchar default null, propiedad_valor varchar default null, grid_ensamblado varchar default null, grid_editor varchar default null,
    grid_formato varchar default null, valores_propiedades varchar default null) language plpgsql as $$
#variable_conflict use_column
begin
    if coalesce(dg_cat_editor_iu.id_editor, 0) <= 0 then
        select coalesce(max(id_editor), 0) + 1 into dg_cat_editor_iu.id_editor from dg_cat_editor;
    end if;
    insert into dg_cat_editor (id_editor, nombre, ensamblado, editor, propiedad_valor, grid_ensamblado, grid_editor, grid_formato, valores_propiedades)
    values (dg_cat_editor_iu.id_editor, dg_cat_editor_iu.nombre, dg_cat_editor_iu.ensamblado, dg_cat_editor_iu.editor,
        dg_cat_editor_iu.propiedad_valor, dg_cat_editor_iu.grid_ensamblado, dg_cat_editor_iu.grid_editor, dg_cat_editor_iu.grid_formato,
        dg_cat_editor_iu.valores_propiedades)
    on conflict (id_editor) do update set nombre = excluded.nombre, ensamblado = excluded.ensamblado, editor = excluded.editor,
        propiedad_valor = excluded.propiedad_valor, grid_ensamblado = excluded.grid_ensamblado, grid_editor = excluded.grid_editor,
        grid_formato = excluded.grid_formato, valores_propiedades = excluded.valores_propiedades;
end $$;

create function dg_cat_editor_eliminar(id_editor smallint default null) returns void language sql as $$
    delete from dg_cat_editor e where e.id_editor = dg_cat_editor_eliminar.id_editor;
$$;

create function dg_cat_editor_obtener(id_editor smallint default null)
returns table (id_editor smallint, nombre varchar, ensamblado varchar, editor varchar, propiedad_valor varchar, grid_ensamblado varchar,
    grid_editor varchar, grid_formato varchar, valores_propiedades varchar)
language sql as $$
    select e.id_editor, e.nombre, e.ensamblado, e.editor, e.propiedad_valor, e.grid_ensamblado, e.grid_editor, e.grid_formato, e.valores_propiedades
    from dg_cat_editor e
    where coalesce(dg_cat_editor_obtener.id_editor, 0) = 0 or e.id_editor = dg_cat_editor_obtener.id_editor
    order by e.id_editor;
$$;

-- ===== DG_Cat_tipo_columna =====
create function dg_cat_tipo_columna_iu(inout id_tipo_columna smallint default null, nombre_tipo varchar default null,
    tipo_codigo varchar default null, tipo_bd varchar default null, regex_validacion varchar default null, texto_regex varchar default null,
    estilo varchar default null, data_source varchar default null, listado_fijo boolean default null, campo_valor varchar default null,
    parametros varchar default null, campo_texto varchar default null, id_editor smallint default null) language plpgsql as $$
#variable_conflict use_column
begin
    if coalesce(dg_cat_tipo_columna_iu.id_tipo_columna, 0) <= 0 then
        select coalesce(max(id_tipo_columna), 0) + 1 into dg_cat_tipo_columna_iu.id_tipo_columna from dg_cat_tipo_columna;
    end if;
    insert into dg_cat_tipo_columna (id_tipo_columna, nombre_tipo, tipo_codigo, tipo_bd, regex_validacion, texto_regex, estilo, data_source,
        listado_fijo, campo_valor, parametros, campo_texto, id_editor)
    values (dg_cat_tipo_columna_iu.id_tipo_columna, dg_cat_tipo_columna_iu.nombre_tipo, dg_cat_tipo_columna_iu.tipo_codigo,
        dg_cat_tipo_columna_iu.tipo_bd, dg_cat_tipo_columna_iu.regex_validacion, dg_cat_tipo_columna_iu.texto_regex,
        dg_cat_tipo_columna_iu.estilo, dg_cat_tipo_columna_iu.data_source, dg_cat_tipo_columna_iu.listado_fijo,
        dg_cat_tipo_columna_iu.campo_valor, dg_cat_tipo_columna_iu.parametros, dg_cat_tipo_columna_iu.campo_texto,
        dg_cat_tipo_columna_iu.id_editor)
    on conflict (id_tipo_columna) do update set nombre_tipo = excluded.nombre_tipo, tipo_codigo = excluded.tipo_codigo,
        tipo_bd = excluded.tipo_bd, regex_validacion = excluded.regex_validacion, texto_regex = excluded.texto_regex,
        estilo = excluded.estilo, data_source = excluded.data_source, listado_fijo = excluded.listado_fijo,
        campo_valor = excluded.campo_valor, parametros = excluded.parametros, campo_texto = excluded.campo_texto, id_editor = excluded.id_editor;
end $$;

create function dg_cat_tipo_columna_eliminar(id_tipo_columna smallint default null) returns void language sql as $$
    delete from dg_cat_tipo_columna t where t.id_tipo_columna = dg_cat_tipo_columna_eliminar.id_tipo_columna;
$$;

create function dg_cat_tipo_columna_obtener(id_tipo_columna smallint default null)
returns table (id_tipo_columna smallint, nombre_tipo varchar, tipo_codigo varchar, tipo_bd varchar, regex_validacion varchar,
    texto_regex varchar, estilo varchar, data_source varchar, listado_fijo boolean, campo_valor varchar, parametros varchar,
    campo_texto varchar, id_editor smallint, nombre_editor varchar)
language sql as $$
    select t.id_tipo_columna, t.nombre_tipo, t.tipo_codigo, t.tipo_bd, t.regex_validacion, t.texto_regex, t.estilo, t.data_source,
        t.listado_fijo, t.campo_valor, t.parametros, t.campo_texto, t.id_editor, e.nombre
    from dg_cat_tipo_columna t
    left join dg_cat_editor e on e.id_editor = t.id_editor
    where coalesce(dg_cat_tipo_columna_obtener.id_tipo_columna, 0) = 0 or t.id_tipo_columna = dg_cat_tipo_columna_obtener.id_tipo_columna
    order by t.id_tipo_columna;
$$;

-- ===== DG_Cat_filtro_campo =====
create function dg_cat_filtro_campo_iu(inout id_cat_filtro_campo smallint default null, id_editor smallint default null,
    nombre varchar default null, operacion varchar default null, tomar_valor_grid boolean default null) language plpgsql as $$
#variable_conflict use_column
begin
    if coalesce(dg_cat_filtro_campo_iu.id_cat_filtro_campo, 0) <= 0 then
        select coalesce(max(id_cat_filtro_campo), 0) + 1 into dg_cat_filtro_campo_iu.id_cat_filtro_campo from dg_cat_filtro_campo;
    end if;
    insert into dg_cat_filtro_campo (id_cat_filtro_campo, id_editor, nombre, operacion, tomar_valor_grid)
    values (dg_cat_filtro_campo_iu.id_cat_filtro_campo, dg_cat_filtro_campo_iu.id_editor, dg_cat_filtro_campo_iu.nombre,
        dg_cat_filtro_campo_iu.operacion, dg_cat_filtro_campo_iu.tomar_valor_grid)
    on conflict (id_cat_filtro_campo) do update set id_editor = excluded.id_editor, nombre = excluded.nombre,
        operacion = excluded.operacion, tomar_valor_grid = excluded.tomar_valor_grid;
end $$;

create function dg_cat_filtro_campo_eliminar(id_cat_filtro_campo smallint default null) returns void language sql as $$
    delete from dg_cat_filtro_campo f where f.id_cat_filtro_campo = dg_cat_filtro_campo_eliminar.id_cat_filtro_campo;
$$;

create function dg_cat_filtro_campo_obtener(id_cat_filtro_campo smallint default null)
returns table (id_cat_filtro_campo smallint, id_editor smallint, nombre varchar, operacion varchar, tomar_valor_grid boolean, nombre_editor varchar)
language sql as $$
    select f.id_cat_filtro_campo, f.id_editor, f.nombre, f.operacion, f.tomar_valor_grid, e.nombre
    from dg_cat_filtro_campo f
    left join dg_cat_editor e on e.id_editor = f.id_editor
    where coalesce(dg_cat_filtro_campo_obtener.id_cat_filtro_campo, 0) = 0
       or f.id_cat_filtro_campo = dg_cat_filtro_campo_obtener.id_cat_filtro_campo
    order by f.id_cat_filtro_campo;
$$;

-- ===== DG_Cat_operaciones =====
create function dg_cat_operaciones_iu(id_operacion smallint default null, nombre varchar default null) returns void language plpgsql as $$
#variable_conflict use_column
declare v_id smallint := dg_cat_operaciones_iu.id_operacion;
begin
    if coalesce(v_id, 0) <= 0 then
        select coalesce(max(id_operacion), 0) + 1 into v_id from dg_cat_operaciones;
    end if;
    insert into dg_cat_operaciones (id_operacion, nombre) values (v_id, dg_cat_operaciones_iu.nombre)
    on conflict (id_operacion) do update set nombre = excluded.nombre;
end $$;

create function dg_cat_operaciones_eliminar(id_operacion smallint default null) returns void language sql as $$
    delete from dg_cat_operaciones o where o.id_operacion = dg_cat_operaciones_eliminar.id_operacion;
$$;

create function dg_cat_operaciones_obtener(id_operacion smallint default null)
returns table (id_operacion smallint, nombre varchar)
language sql as $$
    select o.id_operacion, o.nombre from dg_cat_operaciones o
    where coalesce(dg_cat_operaciones_obtener.id_operacion, 0) = 0 or o.id_operacion = dg_cat_operaciones_obtener.id_operacion
    order by o.id_operacion;
$$;

-- ===== DG_Operaciones_tipo =====
create function dg_operaciones_tipo_iu(id_tipo_gral smallint default null, id_operacion smallint default null) returns void language sql as $$
    insert into dg_operaciones_tipo (id_tipo_gral, id_operacion)
    values (dg_operaciones_tipo_iu.id_tipo_gral, dg_operaciones_tipo_iu.id_operacion)
    on conflict do nothing;
$$;

-- Operaciones_tipo sends only id_tipo_gral to its delete call: every operation of the type goes.
create function dg_operaciones_tipo_eliminar(id_tipo_gral smallint default null) returns void language sql as $$
    delete from dg_operaciones_tipo o where o.id_tipo_gral = dg_operaciones_tipo_eliminar.id_tipo_gral;
$$;

create function dg_operaciones_tipo_obtener(id_tipo_gral smallint default null, id_operacion smallint default null)
returns table (id_tipo_gral smallint, id_operacion smallint, nombre_tipo_gral varchar, nombre_operacion varchar)
language sql as $$
    select o.id_tipo_gral, o.id_operacion, t.nombre, c.nombre
    from dg_operaciones_tipo o
    left join dg_cat_tipo_gral t on t.id_tipo_gral = o.id_tipo_gral
    left join dg_cat_operaciones c on c.id_operacion = o.id_operacion
    where (coalesce(dg_operaciones_tipo_obtener.id_tipo_gral, 0) = 0 or o.id_tipo_gral = dg_operaciones_tipo_obtener.id_tipo_gral)
      and (coalesce(dg_operaciones_tipo_obtener.id_operacion, 0) = 0 or o.id_operacion = dg_operaciones_tipo_obtener.id_operacion)
    order by o.id_tipo_gral, o.id_operacion;
$$;

-- ===== DG_tablas_gral (TablasGral: one row holds a whole table as <tabla><dat f="v"/>...</tabla>) =====
create function dg_tablas_gral_iu(id_tipo_gral smallint default null, inout id_tabla_gral integer default null, dato xml default null,
    referencia1 varchar default null, folio integer default null) language plpgsql as $$
#variable_conflict use_column
begin
    if coalesce(dg_tablas_gral_iu.id_tabla_gral, 0) <= 0 then
        select coalesce(max(id_tabla_gral), 0) + 1 into dg_tablas_gral_iu.id_tabla_gral from dg_tablas_gral;
        insert into dg_tablas_gral (id_tabla_gral, id_tipo_gral, dato, referencia1, folio, fecha)
        values (dg_tablas_gral_iu.id_tabla_gral, dg_tablas_gral_iu.id_tipo_gral, dg_tablas_gral_iu.dato, dg_tablas_gral_iu.referencia1,
            coalesce(dg_tablas_gral_iu.folio, 0), now());
    else
        update dg_tablas_gral set id_tipo_gral = dg_tablas_gral_iu.id_tipo_gral, dato = dg_tablas_gral_iu.dato,
            referencia1 = dg_tablas_gral_iu.referencia1, folio = coalesce(dg_tablas_gral_iu.folio, 0), fechamodificacion = now()
        where id_tabla_gral = dg_tablas_gral_iu.id_tabla_gral;
    end if;
end $$;

create function dg_tablas_gral_eliminar(id_tipo_gral smallint default null, id_tabla_gral integer default null,
    referencia1 varchar default null, folio integer default null) returns void language sql as $$
    delete from dg_tablas_gral g
    where g.id_tabla_gral = dg_tablas_gral_eliminar.id_tabla_gral
       or (coalesce(dg_tablas_gral_eliminar.id_tabla_gral, 0) <= 0 and g.id_tipo_gral = dg_tablas_gral_eliminar.id_tipo_gral
           and g.folio = coalesce(dg_tablas_gral_eliminar.folio, 0)
           and g.referencia1 is not distinct from nullif(dg_tablas_gral_eliminar.referencia1, ''));
$$;

-- The grid and the editor read the table of (id_tipo_gral, folio, referencia1); folio 0 is a real
-- folio, an empty referencia1 does not filter.
create function dg_tablas_gral_obtener(id_tipo_gral smallint default null, referencia1 varchar default null, folio integer default null)
returns table (id_tipo_gral smallint, id_tabla_gral integer, dato text, referencia1 varchar, folio integer, fecha timestamp,
    "fechaModificacion" timestamp)
language sql as $$
    select g.id_tipo_gral, g.id_tabla_gral, g.dato::text, g.referencia1, g.folio, g.fecha, g.fechamodificacion
    from dg_tablas_gral g
    where (coalesce(dg_tablas_gral_obtener.id_tipo_gral, 0) = 0 or g.id_tipo_gral = dg_tablas_gral_obtener.id_tipo_gral)
      and (dg_tablas_gral_obtener.folio is null or g.folio = dg_tablas_gral_obtener.folio)
      and (nullif(dg_tablas_gral_obtener.referencia1, '') is null or g.referencia1 = dg_tablas_gral_obtener.referencia1)
    order by g.id_tabla_gral;
$$;

-- ===== Rows the code assumes =====
-- Operations: ids are TIPO_OPERACION_GRID values (1 insert ... 7 filter).
insert into dg_cat_operaciones (id_operacion, nombre) values
    (1, 'Insertar'), (2, 'Editar'), (3, 'Eliminar'), (4, 'Importar'), (5, 'Seleccionar'), (6, 'Editar en Excel'), (7, 'Filtrar');

-- Editors (a blank ensamblado means System.Web).
insert into dg_cat_editor (id_editor, nombre, ensamblado, editor, propiedad_valor, grid_ensamblado, grid_editor, grid_formato, valores_propiedades) values
    (1, 'Caja de texto', null, 'System.Web.UI.WebControls.TextBox', 'Text', null, null, null, null),
    (2, 'Casilla', null, 'System.Web.UI.WebControls.CheckBox', 'Checked', null, 'System.Web.UI.WebControls.CheckBoxField', null, null),
    (3, 'Lista desplegable', null, 'System.Web.UI.WebControls.DropDownList', 'SelectedValue', null, null, null, null),
    (4, 'Cargador de imagen', 'Delta_editoresWeb', 'Delta_editoresWeb.Editors.CargadorImagen', 'Text',
        'Delta_editoresWeb', 'Delta_editoresWeb.GridColumns.ColumnaFoto', null, 'RutaCarpeta|~/imagenes/galeria'),
    (5, 'Cargador de documentos', 'Delta_editoresWeb', 'Delta_editoresWeb.Editors.CargadorDocs', 'Text',
        'Delta_editoresWeb', 'Delta_editoresWeb.GridColumns.ColumnaDocs', null, 'RutaCarpeta|~/archivos,ExtensionesValidas|pdf doc docx xls xlsx txt'),
    (6, 'Contraseña (MD5)', 'Delta_editoresWeb', 'Delta_editoresWeb.Editors.EditorMD5', 'Text|SetText', null, null, null, null),
    (7, 'Porcentaje con barra', null, 'System.Web.UI.WebControls.TextBox', 'Text',
        'Delta_editoresWeb', 'Delta_editoresWeb.GridColumns.ColumnaBarraProgreso', null, null);

-- Column types (type 1 is the one imported query columns get).
insert into dg_cat_tipo_columna (id_tipo_columna, nombre_tipo, tipo_codigo, tipo_bd, listado_fijo, id_editor) values
    (1, 'Texto', 'System.String', 'VARCHAR', false, 1),
    (2, 'Entero', 'System.Int32', 'INT', false, 1),
    (3, 'Decimal', 'System.Double', 'FLOAT', false, 1),
    (4, 'Fecha', 'System.DateTime', 'DATETIME', false, 1),
    (5, 'Sí/No', 'System.Boolean', 'BIT', false, 2),
    (6, 'Imagen', 'System.String', 'VARCHAR', false, 4),
    (7, 'Documento', 'System.String', 'VARCHAR', false, 5),
    (8, 'Contraseña', 'System.String', 'VARCHAR', false, 6),
    (9, 'Porcentaje', 'System.Int32', 'INT', false, 7);

-- Filters (operacion is one of >,<,!=,=,LIKE).
insert into dg_cat_filtro_campo (id_cat_filtro_campo, id_editor, nombre, operacion, tomar_valor_grid) values
    (1, 1, 'Igual a', '=', false),
    (2, 1, 'Contiene', 'LIKE', false),
    (3, 3, 'Valores de la tabla', '=', true),
    (4, 1, 'Mayor que', '>', false),
    (5, 1, 'Menor que', '<', false);
