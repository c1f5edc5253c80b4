-- Site 010 (SitioRenlaTec): tables of its entities, their {tabla}_IU / _Eliminar / _Obtener
-- functions, the two query procedures of the Tabla_consulta pages, demo rows, and the
-- DG_Cat_tipo_gral rows the example pages use.
-- _IU inserts when the key is new (numeric key NULL or <= 0: the next number is taken) and
-- updates otherwise. In _Obtener a NULL, 0 or empty parameter does not filter. campos_user holds
-- the user fields as <dat f="v" .../>; a call that does not send it keeps the stored value.

create table cat_persona (
    id_persona integer primary key,
    nombre varchar(50),
    apellidos varchar(100),
    fecha_nacimiento timestamp,
    edad smallint,
    sexo varchar(20),
    direccion varchar(4000),
    campos_user xml
);

create table cat_departamento (
    id_departamento smallint primary key,
    nombre varchar(100),
    siglas varchar(5),
    campos_user xml
);

create table cat_fotografias (
    id_foto smallint primary key,
    url varchar(100),
    url_th varchar(100),
    descripcion varchar(500),
    titulo varchar(200),
    link varchar(500),
    grupo varchar(50),
    campos_user xml
);

create table cat_producto (
    codigo varchar(50) primary key,
    precio double precision,
    activo boolean,
    descripcion varchar(500)
);

create table compra (
    id_compra smallint primary key,
    factura smallint,
    orden_compra smallint,
    fecha timestamp,
    folio varchar(5),
    comentario varchar(1000)
);

create table compra_detalle (
    id_compra smallint,
    producto varchar(50),
    cantidad smallint,
    precio double precision,
    primary key (id_compra, producto)
);

create table devoluciones (
    id_compra smallint,
    producto varchar(50),
    cantidad smallint,
    concepto varchar(50),
    observacion varchar(1000),
    primary key (id_compra, producto)
);

-- Entity cat_campo_tecnico (010/src/cat_campo_tecnico.cs, table cat_campo_tecnico).
create table cat_campo_tecnico (
    id_campo integer primary key,
    id_tipo_columna smallint,
    id_tipo_gral smallint,
    tamanio smallint,
    orden smallint,
    id_cat_filtro_campo smallint,
    mostrar_tabla boolean,
    editable boolean,
    solo_lectura boolean,
    es_dinamico boolean,
    requerido boolean,
    es_virtual boolean,
    nombre varchar(8000),
    titulo varchar(8000),
    columna_doc varchar(8000),
    dependencia varchar(8000),
    comentario varchar(8000),
    campos_user xml
);

-- ===== cat_persona (cat_persona, _editor, _exportar, _filtro, _importar, _tarjeta) =====
create function cat_persona_iu(id_persona integer default null, nombre varchar default null, apellidos varchar default null,
    fecha_nacimiento timestamp default null, edad smallint default null, sexo varchar default null, direccion varchar default null,
    campos_user xml default null) returns void language plpgsql as $$
#variable_conflict use_column
declare v_id integer := cat_persona_iu.id_persona;
begin
    if coalesce(v_id, 0) <= 0 then
        select coalesce(max(id_persona), 0) + 1 into v_id from cat_persona;
    end if;
    insert into cat_persona (id_persona, nombre, apellidos, fecha_nacimiento, edad, sexo, direccion, campos_user)
    values (v_id, cat_persona_iu.nombre, cat_persona_iu.apellidos, cat_persona_iu.fecha_nacimiento, cat_persona_iu.edad,
        cat_persona_iu.sexo, cat_persona_iu.direccion, cat_persona_iu.campos_user)
    on conflict (id_persona) do update set nombre = excluded.nombre, apellidos = excluded.apellidos,
        fecha_nacimiento = excluded.fecha_nacimiento, edad = excluded.edad, sexo = excluded.sexo, direccion = excluded.direccion,
        campos_user = coalesce(excluded.campos_user, cat_persona.campos_user);
end $$;

create function cat_persona_eliminar(id_persona integer default null) returns void language sql as $$
    delete from cat_persona p where p.id_persona = cat_persona_eliminar.id_persona;
$$;

create function cat_persona_obtener(id_persona integer default null)
returns table (id_persona integer, nombre varchar, apellidos varchar, fecha_nacimiento timestamp, edad smallint, sexo varchar,
    direccion varchar, campos_user text)
language sql as $$
    select p.id_persona, p.nombre, p.apellidos, p.fecha_nacimiento, p.edad, p.sexo, p.direccion, p.campos_user::text
    from cat_persona p
    where coalesce(cat_persona_obtener.id_persona, 0) = 0 or p.id_persona = cat_persona_obtener.id_persona
    order by p.id_persona;
$$;

-- Query of GridTBConsulta (DG_Cat_tipo_gral 1).
create function cat_persona_consulta()
returns table (id_persona integer, nombre varchar, apellidos varchar, fecha_nacimiento timestamp, edad smallint, sexo varchar)
language sql as $$
    select p.id_persona, p.nombre, p.apellidos, p.fecha_nacimiento, p.edad, p.sexo from cat_persona p order by p.apellidos, p.nombre;
$$;

-- ===== cat_departamento =====
create function cat_departamento_iu(id_departamento smallint default null, nombre varchar default null, siglas varchar default null,
    campos_user xml default null) returns void language plpgsql as $$
#variable_conflict use_column
declare v_id smallint := cat_departamento_iu.id_departamento;
begin
    if coalesce(v_id, 0) <= 0 then
        select coalesce(max(id_departamento), 0) + 1 into v_id from cat_departamento;
    end if;
    insert into cat_departamento (id_departamento, nombre, siglas, campos_user)
    values (v_id, cat_departamento_iu.nombre, cat_departamento_iu.siglas, cat_departamento_iu.campos_user)
    on conflict (id_departamento) do update set nombre = excluded.nombre, siglas = excluded.siglas,
        campos_user = coalesce(excluded.campos_user, cat_departamento.campos_user);
end $$;

create function cat_departamento_eliminar(id_departamento smallint default null) returns void language sql as $$
    delete from cat_departamento d where d.id_departamento = cat_departamento_eliminar.id_departamento;
$$;

create function cat_departamento_obtener(id_departamento smallint default null)
returns table (id_departamento smallint, nombre varchar, siglas varchar, campos_user text)
language sql as $$
    select d.id_departamento, d.nombre, d.siglas, d.campos_user::text from cat_departamento d
    where coalesce(cat_departamento_obtener.id_departamento, 0) = 0 or d.id_departamento = cat_departamento_obtener.id_departamento
    order by d.id_departamento;
$$;

-- ===== cat_fotografias (listed by grupo in the gallery handlers) =====
create function cat_fotografias_iu(id_foto smallint default null, url varchar default null, url_th varchar default null,
    descripcion varchar default null, titulo varchar default null, link varchar default null, grupo varchar default null,
    campos_user xml default null) returns void language plpgsql as $$
#variable_conflict use_column
declare v_id smallint := cat_fotografias_iu.id_foto;
begin
    if coalesce(v_id, 0) <= 0 then
        select coalesce(max(id_foto), 0) + 1 into v_id from cat_fotografias;
    end if;
    insert into cat_fotografias (id_foto, url, url_th, descripcion, titulo, link, grupo, campos_user)
    values (v_id, cat_fotografias_iu.url, cat_fotografias_iu.url_th, cat_fotografias_iu.descripcion, cat_fotografias_iu.titulo,
        cat_fotografias_iu.link, cat_fotografias_iu.grupo, cat_fotografias_iu.campos_user)
    on conflict (id_foto) do update set url = excluded.url, url_th = excluded.url_th, descripcion = excluded.descripcion,
        titulo = excluded.titulo, link = excluded.link, grupo = excluded.grupo,
        campos_user = coalesce(excluded.campos_user, cat_fotografias.campos_user);
end $$;

create function cat_fotografias_eliminar(id_foto smallint default null) returns void language sql as $$
    delete from cat_fotografias f where f.id_foto = cat_fotografias_eliminar.id_foto;
$$;

create function cat_fotografias_obtener(id_foto smallint default null, grupo varchar default null)
returns table (id_foto smallint, url varchar, url_th varchar, descripcion varchar, titulo varchar, link varchar, grupo varchar, campos_user text)
language sql as $$
    select f.id_foto, f.url, f.url_th, f.descripcion, f.titulo, f.link, f.grupo, f.campos_user::text from cat_fotografias f
    where (coalesce(cat_fotografias_obtener.id_foto, 0) = 0 or f.id_foto = cat_fotografias_obtener.id_foto)
      and (nullif(cat_fotografias_obtener.grupo, '') is null or f.grupo = cat_fotografias_obtener.grupo)
    order by f.id_foto;
$$;

-- ===== cat_producto (key: codigo) =====
create function cat_producto_iu(precio double precision default null, activo boolean default null, codigo varchar default null,
    descripcion varchar default null) returns void language sql as $$
    insert into cat_producto (codigo, precio, activo, descripcion)
    values (cat_producto_iu.codigo, cat_producto_iu.precio, cat_producto_iu.activo, cat_producto_iu.descripcion)
    on conflict (codigo) do update set precio = excluded.precio, activo = excluded.activo, descripcion = excluded.descripcion;
$$;

create function cat_producto_eliminar(codigo varchar default null) returns void language sql as $$
    delete from cat_producto p where p.codigo = cat_producto_eliminar.codigo;
$$;

create function cat_producto_obtener(codigo varchar default null)
returns table (precio double precision, activo boolean, codigo varchar, descripcion varchar)
language sql as $$
    select p.precio, p.activo, p.codigo, p.descripcion from cat_producto p
    where nullif(cat_producto_obtener.codigo, '') is null or p.codigo = cat_producto_obtener.codigo
    order by p.codigo;
$$;

-- Query of the dlVentas grid (GridEnlaceCConsulta, DG_Cat_tipo_gral 2): the purchases of one
-- product; the page sums column 4 (importe).
create function cat_producto_ventas(codigo varchar default null)
returns table (id_compra smallint, factura smallint, fecha timestamp, cantidad smallint, importe double precision)
language sql as $$
    select c.id_compra, c.factura, c.fecha, d.cantidad, d.cantidad * d.precio
    from compra_detalle d join compra c on c.id_compra = d.id_compra
    where d.producto = cat_producto_ventas.codigo
    order by c.fecha, c.id_compra;
$$;

-- ===== compra =====
create function compra_iu(id_compra smallint default null, factura smallint default null, orden_compra smallint default null,
    fecha timestamp default null, folio varchar default null, comentario varchar default null) returns void language plpgsql as $$
#variable_conflict use_column
declare v_id smallint := compra_iu.id_compra;
begin
    if coalesce(v_id, 0) <= 0 then
        select coalesce(max(id_compra), 0) + 1 into v_id from compra;
    end if;
    insert into compra (id_compra, factura, orden_compra, fecha, folio, comentario)
    values (v_id, compra_iu.factura, compra_iu.orden_compra, compra_iu.fecha, compra_iu.folio, compra_iu.comentario)
    on conflict (id_compra) do update set factura = excluded.factura, orden_compra = excluded.orden_compra, fecha = excluded.fecha,
        folio = excluded.folio, comentario = excluded.comentario;
end $$;

create function compra_eliminar(id_compra smallint default null) returns void language sql as $$
    delete from compra c where c.id_compra = compra_eliminar.id_compra;
$$;

create function compra_obtener(id_compra smallint default null)
returns table (id_compra smallint, factura smallint, orden_compra smallint, fecha timestamp, folio varchar, comentario varchar)
language sql as $$
    select c.id_compra, c.factura, c.orden_compra, c.fecha, c.folio, c.comentario from compra c
    where coalesce(compra_obtener.id_compra, 0) = 0 or c.id_compra = compra_obtener.id_compra
    order by c.id_compra;
$$;

-- ===== compra_detalle (key: id_compra, producto; listed by id_compra) =====
create function compra_detalle_iu(id_compra smallint default null, cantidad smallint default null, precio double precision default null,
    producto varchar default null) returns void language sql as $$
    insert into compra_detalle (id_compra, producto, cantidad, precio)
    values (compra_detalle_iu.id_compra, compra_detalle_iu.producto, compra_detalle_iu.cantidad, compra_detalle_iu.precio)
    on conflict (id_compra, producto) do update set cantidad = excluded.cantidad, precio = excluded.precio;
$$;

create function compra_detalle_eliminar(id_compra smallint default null, producto varchar default null) returns void language sql as $$
    delete from compra_detalle d where d.id_compra = compra_detalle_eliminar.id_compra and d.producto = compra_detalle_eliminar.producto;
$$;

create function compra_detalle_obtener(id_compra smallint default null, producto varchar default null)
returns table (id_compra smallint, cantidad smallint, precio double precision, producto varchar)
language sql as $$
    select d.id_compra, d.cantidad, d.precio, d.producto from compra_detalle d
    where (coalesce(compra_detalle_obtener.id_compra, 0) = 0 or d.id_compra = compra_detalle_obtener.id_compra)
      and (nullif(compra_detalle_obtener.producto, '') is null or d.producto = compra_detalle_obtener.producto)
    order by d.id_compra, d.producto;
$$;

-- ===== devoluciones (devoluciones, devoluciones_col_virtual) =====
create function devoluciones_iu(id_compra smallint default null, producto varchar default null, cantidad smallint default null,
    concepto varchar default null, observacion varchar default null) returns void language sql as $$
    insert into devoluciones (id_compra, producto, cantidad, concepto, observacion)
    values (devoluciones_iu.id_compra, devoluciones_iu.producto, devoluciones_iu.cantidad, devoluciones_iu.concepto, devoluciones_iu.observacion)
    on conflict (id_compra, producto) do update set cantidad = excluded.cantidad, concepto = excluded.concepto,
        observacion = excluded.observacion;
$$;

create function devoluciones_eliminar(id_compra smallint default null, producto varchar default null) returns void language sql as $$
    delete from devoluciones d where d.id_compra = devoluciones_eliminar.id_compra and d.producto = devoluciones_eliminar.producto;
$$;

-- orden_compra, folio and nombre_producto are the columns only devoluciones_col_virtual reads.
create function devoluciones_obtener(id_compra smallint default null, producto varchar default null)
returns table (id_compra smallint, producto varchar, cantidad smallint, concepto varchar, observacion varchar,
    orden_compra smallint, folio varchar, nombre_producto varchar)
language sql as $$
    select d.id_compra, d.producto, d.cantidad, d.concepto, d.observacion, c.orden_compra, c.folio, p.descripcion
    from devoluciones d
    left join compra c on c.id_compra = d.id_compra
    left join cat_producto p on p.codigo = d.producto
    where (coalesce(devoluciones_obtener.id_compra, 0) = 0 or d.id_compra = devoluciones_obtener.id_compra)
      and (nullif(devoluciones_obtener.producto, '') is null or d.producto = devoluciones_obtener.producto)
    order by d.id_compra, d.producto;
$$;

-- ===== cat_campo_tecnico (010 entity) =====
create function cat_campo_tecnico_iu(id_tipo_columna smallint default null, id_tipo_gral smallint default null,
    tamanio smallint default null, orden smallint default null, id_cat_filtro_campo smallint default null, id_campo integer default null,
    mostrar_tabla boolean default null, editable boolean default null, solo_lectura boolean default null, es_dinamico boolean default null,
    requerido boolean default null, es_virtual boolean default null, nombre varchar default null, titulo varchar default null,
    columna_doc varchar default null, dependencia varchar default null, comentario varchar default null, campos_user xml default null)
returns void language plpgsql as $$
#variable_conflict use_column
declare v_id integer := cat_campo_tecnico_iu.id_campo;
begin
    if coalesce(v_id, 0) <= 0 then
        select coalesce(max(id_campo), 0) + 1 into v_id from cat_campo_tecnico;
    end if;
    insert into cat_campo_tecnico (id_campo, id_tipo_columna, id_tipo_gral, tamanio, orden, id_cat_filtro_campo, mostrar_tabla, editable,
        solo_lectura, es_dinamico, requerido, es_virtual, nombre, titulo, columna_doc, dependencia, comentario, campos_user)
    values (v_id, cat_campo_tecnico_iu.id_tipo_columna, cat_campo_tecnico_iu.id_tipo_gral, cat_campo_tecnico_iu.tamanio,
        cat_campo_tecnico_iu.orden, cat_campo_tecnico_iu.id_cat_filtro_campo, cat_campo_tecnico_iu.mostrar_tabla,
        cat_campo_tecnico_iu.editable, cat_campo_tecnico_iu.solo_lectura, cat_campo_tecnico_iu.es_dinamico, cat_campo_tecnico_iu.requerido,
        cat_campo_tecnico_iu.es_virtual, cat_campo_tecnico_iu.nombre, cat_campo_tecnico_iu.titulo, cat_campo_tecnico_iu.columna_doc,
        cat_campo_tecnico_iu.dependencia, cat_campo_tecnico_iu.comentario, cat_campo_tecnico_iu.campos_user)
    on conflict (id_campo) do update set id_tipo_columna = excluded.id_tipo_columna, id_tipo_gral = excluded.id_tipo_gral,
        tamanio = excluded.tamanio, orden = excluded.orden, id_cat_filtro_campo = excluded.id_cat_filtro_campo,
        mostrar_tabla = excluded.mostrar_tabla, editable = excluded.editable, solo_lectura = excluded.solo_lectura,
        es_dinamico = excluded.es_dinamico, requerido = excluded.requerido, es_virtual = excluded.es_virtual, nombre = excluded.nombre,
        titulo = excluded.titulo, columna_doc = excluded.columna_doc, dependencia = excluded.dependencia, comentario = excluded.comentario,
        campos_user = coalesce(excluded.campos_user, cat_campo_tecnico.campos_user);
end $$;

create function cat_campo_tecnico_eliminar(id_campo integer default null) returns void language sql as $$
    delete from cat_campo_tecnico c where c.id_campo = cat_campo_tecnico_eliminar.id_campo;
$$;

create function cat_campo_tecnico_obtener(id_campo integer default null)
returns table (id_tipo_columna smallint, id_tipo_gral smallint, tamanio smallint, orden smallint, id_cat_filtro_campo smallint,
    id_campo integer, mostrar_tabla boolean, editable boolean, solo_lectura boolean, es_dinamico boolean, requerido boolean,
    es_virtual boolean, nombre varchar, titulo varchar, columna_doc varchar, dependencia varchar, comentario varchar, campos_user text)
language sql as $$
    select c.id_tipo_columna, c.id_tipo_gral, c.tamanio, c.orden, c.id_cat_filtro_campo, c.id_campo, c.mostrar_tabla, c.editable,
        c.solo_lectura, c.es_dinamico, c.requerido, c.es_virtual, c.nombre, c.titulo, c.columna_doc, c.dependencia, c.comentario,
        c.campos_user::text
    from cat_campo_tecnico c
    where coalesce(cat_campo_tecnico_obtener.id_campo, 0) = 0 or c.id_campo = cat_campo_tecnico_obtener.id_campo
    order by c.id_campo;
$$;

-- ===== Demo rows =====
insert into cat_persona (id_persona, nombre, apellidos, fecha_nacimiento, edad, sexo, direccion, campos_user) values
    (1, 'María', 'López Hernández', '1985-03-12', 39, 'Femenino', 'Av. Juárez 120, Col. Centro, Guadalajara', '<dat correo="maria.lopez@ejemplo.mx" telefono="33 1234 5678" />'),
    (2, 'José', 'García Martínez', '1979-07-25', 45, 'Masculino', 'Calle Morelos 45, Col. Americana, Guadalajara', '<dat correo="jose.garcia@ejemplo.mx" telefono="33 2345 6789" />'),
    (3, 'Guadalupe', 'Rodríguez Pérez', '1992-11-03', 32, 'Femenino', 'Blvd. Independencia 800, Torreón', '<dat correo="lupita.rodriguez@ejemplo.mx" telefono="871 345 6789" />'),
    (4, 'Juan', 'Sánchez Ramírez', '1988-01-18', 36, 'Masculino', 'Av. Reforma 222, Col. Juárez, Ciudad de México', null),
    (5, 'Ana', 'Torres Flores', '1995-05-30', 29, 'Femenino', 'Calle Hidalgo 15, Centro, Puebla', null),
    (6, 'Luis', 'Gómez Díaz', '1975-09-09', 49, 'Masculino', 'Av. Constitución 1020, Monterrey', null),
    (7, 'Rosa', 'Vázquez Cruz', '1983-12-21', 40, 'Femenino', 'Calle 60 No. 450, Mérida', null),
    (8, 'Carlos', 'Morales Reyes', '1990-04-14', 34, 'Masculino', 'Av. Tecnológico 300, Querétaro', null),
    (9, 'Francisco', 'Jiménez Ruiz', '1968-08-02', 56, 'Masculino', 'Calle Allende 78, Centro, Oaxaca', null),
    (10, 'Patricia', 'Mendoza Castillo', '1987-10-27', 37, 'Femenino', 'Av. Universidad 1500, Col. Del Valle, Ciudad de México', null),
    (11, 'Miguel', 'Ortiz Aguilar', '1993-02-08', 31, 'Masculino', 'Calle Zaragoza 33, León', null),
    (12, 'Verónica', 'Castro Romero', '1981-06-16', 43, 'Femenino', 'Av. Chapultepec 560, Guadalajara', null),
    (13, 'Alejandro', 'Ramos Herrera', '1999-09-01', 25, 'Masculino', 'Calle Madero 12, Centro, Morelia', null),
    (14, 'Elena', 'Navarro Medina', '1972-03-05', 52, 'Femenino', 'Av. Revolución 900, Tijuana', null);

insert into cat_departamento (id_departamento, nombre, siglas) values
    (1, 'Recursos Humanos', 'RH'), (2, 'Contabilidad', 'CONT'), (3, 'Sistemas', 'SIS'), (4, 'Ventas', 'VTAS'), (5, 'Compras', 'COMP');

insert into cat_fotografias (id_foto, url, url_th, descripcion, titulo, link, grupo) values
    (1, '~/imagenes/galeria/guanajuato.jpg', '~/imagenes/galeria/th/guanajuato.jpg', 'Callejones y casas de colores en Guanajuato.', 'Guanajuato', null, 'dg'),
    (2, '~/imagenes/galeria/oaxaca.jpg', '~/imagenes/galeria/th/oaxaca.jpg', 'Templo de Santo Domingo en Oaxaca.', 'Oaxaca', null, 'dg'),
    (3, '~/imagenes/galeria/tulum.jpg', '~/imagenes/galeria/th/tulum.jpg', 'Zona arqueológica frente al mar Caribe.', 'Tulum', null, 'dg'),
    (4, '~/imagenes/galeria/chepe.jpg', '~/imagenes/galeria/th/chepe.jpg', 'El tren a su paso por la Barranca del Cobre.', 'Barranca del Cobre', null, 'dg'),
    (5, '~/imagenes/galeria/guadalajara.jpg', '~/imagenes/galeria/th/guadalajara.jpg', 'Catedral de Guadalajara al atardecer.', 'Guadalajara', null, 'jalisco');

insert into cat_producto (codigo, precio, activo, descripcion) values
    ('P001', 450.00, true, 'Teclado inalámbrico'),
    ('P002', 250.00, true, 'Ratón óptico'),
    ('P003', 3200.00, true, 'Monitor de 24 pulgadas'),
    ('P004', 180.00, true, 'Memoria USB de 32 GB'),
    ('P005', 1350.00, true, 'Disco duro externo de 1 TB'),
    ('P006', 120.00, false, 'Cable HDMI de 2 m');

insert into compra (id_compra, factura, orden_compra, fecha, folio, comentario) values
    (1, 1001, 501, '2024-01-15', 'A0001', 'Equipo para el área de sistemas'),
    (2, 1002, 502, '2024-02-03', 'A0002', 'Reposición de periféricos'),
    (3, 1003, 503, '2024-02-20', 'A0003', 'Almacenamiento para respaldos'),
    (4, 1004, 504, '2024-03-08', 'A0004', 'Compra de accesorios');

insert into compra_detalle (id_compra, producto, cantidad, precio) values
    (1, 'P001', 5, 450.00), (1, 'P002', 5, 250.00), (1, 'P003', 2, 3200.00),
    (2, 'P001', 2, 440.00), (2, 'P002', 10, 240.00),
    (3, 'P005', 3, 1350.00), (3, 'P004', 10, 175.00),
    (4, 'P006', 8, 120.00), (4, 'P004', 5, 180.00);

insert into devoluciones (id_compra, producto, cantidad, concepto, observacion) values
    (1, 'P002', 1, 'Dañado', 'El botón derecho no responde.'),
    (2, 'P001', 1, 'Sello roto', 'Llegó con el empaque abierto.'),
    (3, 'P005', 1, 'Otro', 'Se pidió por error.');

insert into cat_campo_tecnico (id_campo, id_tipo_columna, id_tipo_gral, tamanio, orden, mostrar_tabla, editable, solo_lectura, es_dinamico,
    requerido, es_virtual, nombre, titulo) values
    (1, 1, 5, 100, 1, true, true, false, true, false, false, 'correo', 'Correo electrónico'),
    (2, 1, 5, 20, 2, true, true, false, true, false, false, 'telefono', 'Teléfono');

-- ===== DG_Cat_tipo_gral rows of the example pages =====
-- 1 GridTBConsulta (Tabla_consulta, ClaveTipoTabla 1), 2 GridEnlaceCConsulta dlVentas (ClaveTipoTabla 2),
-- 3 GridEnlaceCTbTinamica dlPagosCompra (TablasGral, ClaveTipoTabla 3), 4 GridTBDinamica (TablasGral,
-- ClaveTipoTabla 4, folios 1 and 2), 5 GridDinamico (user fields of cat_persona_exportar),
-- 6 FrmImagenes (the url field of cat_fotografias uploads an image).
-- tipoEntidad must name a type: a lookup by id alone (PerDatosDinamicos.ObtenerCamposUserTipo with no
-- type) creates an instance of it.
insert into dg_cat_tipo_gral (id_tipo_gral, nombre, tabla, tipoentidad, es_general, consulta, llaves_tabla, manejar_users,
    configuracion_web, registros_por_pag, titulo, guardar_lista_en_cache, actualizar_al_filtrar, upanel_en_edicion) values
    (1, 'Consulta de personas', null, 'Delta_entidad.EntidadesControl.Tabla_consulta', false, 'cat_persona_consulta', null, false, false, 10, 'Consulta de personas', true, false, true),
    (2, 'Ventas del producto', null, 'Delta_entidad.EntidadesControl.Tabla_consulta', false, 'cat_producto_ventas', null, false, false, 10, 'Ventas del producto', true, false, true),
    (3, 'Pagos de compra', 'pagos_compra', 'Delta_entidad.EntidadesControl.TablasGral', true, null, null, true, true, 10, 'Pagos de la compra', true, false, true),
    (4, 'Personas (tabla dinámica)', 'personas_dinamica', 'Delta_entidad.EntidadesControl.TablasGral', true, null, null, true, true, 5, 'Personas (tabla dinámica)', true, false, true),
    (5, 'Personas con campos de usuario', 'cat_persona', 'SitioRenlaTec.Entidades.cat_persona_exportar', false, null, 'id_persona', true, true, 5, 'Personas (campos de usuario)', true, false, true),
    (6, 'Fotografías', 'cat_fotografias', 'SitioRenlaTec.Entidades.cat_fotografias', false, null, 'id_foto', false, false, 100, 'Fotografías', true, false, true);

insert into dg_cat_campo_tecnico (id_campo, id_tipo_gral, nombre, titulo, id_tipo_columna, tamanio, orden, mostrar_tabla, editable,
    requerido, solo_lectura, es_virtual, es_dinamico) values
    -- 1: columns of cat_persona_consulta (as "Importar columnas" makes them: virtual, read-only)
    (1, 1, 'id_persona', 'Clave', 2, 0, 1, true, false, false, true, true, false),
    (2, 1, 'nombre', 'Nombre', 1, 50, 2, true, false, false, true, true, false),
    (3, 1, 'apellidos', 'Apellidos', 1, 100, 3, true, false, false, true, true, false),
    (4, 1, 'fecha_nacimiento', 'Fecha de nacimiento', 4, 0, 4, true, false, false, true, true, false),
    (5, 1, 'edad', 'Edad', 2, 0, 5, true, false, false, true, true, false),
    (6, 1, 'sexo', 'Sexo', 1, 20, 6, true, false, false, true, true, false),
    -- 2: columns of cat_producto_ventas (importe is the fifth, index 4)
    (7, 2, 'id_compra', 'Compra', 2, 0, 1, true, false, false, true, true, false),
    (8, 2, 'factura', 'Factura', 2, 0, 2, true, false, false, true, true, false),
    (9, 2, 'fecha', 'Fecha', 4, 0, 3, true, false, false, true, true, false),
    (10, 2, 'cantidad', 'Cantidad', 2, 0, 4, true, false, false, true, true, false),
    (11, 2, 'importe', 'Importe', 3, 0, 5, true, false, false, true, true, false),
    -- 3: payments of a purchase (fields of the XML rows; monto is the third)
    (12, 3, 'id_compra', 'Compra', 2, 0, 1, true, true, true, false, false, true),
    (13, 3, 'fecha', 'Fecha de pago', 4, 0, 2, true, true, true, false, false, true),
    (14, 3, 'monto', 'Monto', 3, 0, 3, true, true, true, false, false, true),
    -- 4: dynamic table of people
    (15, 4, 'nombre', 'Nombre', 1, 50, 1, true, true, true, false, false, true),
    (16, 4, 'apellidos', 'Apellidos', 1, 100, 2, true, true, false, false, false, true),
    (17, 4, 'telefono', 'Teléfono', 1, 20, 3, true, true, false, false, false, true),
    -- 5: user fields of cat_persona (stored in cat_persona.campos_user)
    (18, 5, 'correo', 'Correo electrónico', 1, 100, 7, true, true, false, false, false, true),
    (19, 5, 'telefono', 'Teléfono', 1, 20, 8, true, true, false, false, false, true),
    -- the editors and columns of 003 on the same user fields: document (CargadorDocs, ColumnaDocs), password kept as its
    -- MD5 (EditorMD5, not in the grid), progress (ColumnaBarraProgreso)
    (21, 5, 'documento', 'Documento', 7, 100, 9, true, true, false, false, false, true),
    (22, 5, 'clave', 'Contraseña', 8, 32, 10, false, true, false, false, false, true),
    (23, 5, 'avance', 'Avance (%)', 9, 0, 11, true, true, false, false, false, true),
    -- 6: cat_fotografias.url drawn with the image uploader and the photo column
    (20, 6, 'url', 'Imagen', 6, 100, 1, true, true, false, false, false, false);

-- GridDinamico's filter panel (operation 7) from DG filter rows: correo "Contiene" (LIKE), avance "Mayor que" (>).
update dg_cat_campo_tecnico set id_cat_filtro_campo = 2 where id_campo = 18;
update dg_cat_campo_tecnico set id_cat_filtro_campo = 4 where id_campo = 23;

insert into dg_operaciones_tipo (id_tipo_gral, id_operacion) values
    (3, 1), (3, 2), (3, 3),
    (4, 1), (4, 2), (4, 3),
    (5, 1), (5, 2), (5, 3), (5, 4), (5, 5), (5, 6), (5, 7);

-- Dates in the XML rows are en-US short dates, as TipoBase.SetValue writes them.
insert into dg_tablas_gral (id_tabla_gral, id_tipo_gral, dato, referencia1, folio, fecha) values
    (1, 3, '<tabla><dat id_compra="1" fecha="1/20/2024" monto="5000" /><dat id_compra="1" fecha="2/20/2024" monto="3150" /><dat id_compra="2" fecha="2/10/2024" monto="3280" /><dat id_compra="3" fecha="3/1/2024" monto="2500" /><dat id_compra="3" fecha="4/1/2024" monto="3300" /></tabla>', null, 0, '2024-01-20'),
    (2, 4, '<tabla><dat nombre="Sofía" apellidos="Hernández Ruiz" telefono="55 1111 2222" /><dat nombre="Diego" apellidos="Martínez Luna" telefono="55 3333 4444" /><dat nombre="Fernanda" apellidos="Ríos Salazar" telefono="55 5555 6666" /></tabla>', null, 1, '2024-01-10'),
    (3, 4, '<tabla><dat nombre="Ricardo" apellidos="Domínguez Soto" telefono="81 7777 8888" /><dat nombre="Gabriela" apellidos="Cervantes Ochoa" telefono="81 9999 0000" /></tabla>', null, 2, '2024-01-10');
