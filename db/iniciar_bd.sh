#!/bin/bash
# Inicia la base de datos: PostgreSQL en 127.0.0.1:55432 (cluster en run/pg; la base deltagrid se crea de nuevo
# con db/*.sql en orden de nombre) y el sustituto de SQL Server (stubs/SqlServer) en 127.0.0.1:14330.
#   db/iniciar_bd.sh           inicia ambos (pids en run/pg.pid y run/sqlserver.pid; logs en run/)
#   db/iniciar_bd.sh detener   detiene ambos
set -e
RAIZ=$(cd "$(dirname "$0")/.." && pwd)
RUN=$RAIZ/run
PGBIN=/usr/lib/postgresql/15/bin
STUB=$RAIZ/stubs/SqlServer
DLL=$STUB/bin/Debug/SqlServerStandIn.dll
# Como root, PostgreSQL corre como el usuario postgres.
como() { if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else "$@"; fi; }

detener_sqlserver() {
    [ -f "$RUN/sqlserver.pid" ] || return 0
    p=$(cat "$RUN/sqlserver.pid"); kill "$p" 2>/dev/null || true; rm -f "$RUN/sqlserver.pid"
    for i in $(seq 50); do kill -0 "$p" 2>/dev/null || break; sleep 0.1; done
}

if [ "$1" = detener ]; then
    detener_sqlserver
    [ -f "$RUN/pg/PG_VERSION" ] && como "$PGBIN/pg_ctl" -D "$RUN/pg" -m fast stop >/dev/null 2>&1 || true
    rm -f "$RUN/pg.pid"
    exit 0
fi

[ -x "$PGBIN/initdb" ] || { echo "Falta PostgreSQL 15 (apt-get install postgresql)" >&2; exit 1; }
mkdir -p "$RUN/pgsock"
[ "$(id -u)" = 0 ] && { touch "$RUN/pg.log"; chown postgres "$RUN/pgsock" "$RUN/pg.log"; }
if [ ! -f "$RUN/pg/PG_VERSION" ]; then
    mkdir -p "$RUN/pg"; [ "$(id -u)" = 0 ] && chown postgres "$RUN/pg"
    como "$PGBIN/initdb" -D "$RUN/pg" -U postgres -A trust -E UTF8 --locale=C.UTF-8 >/dev/null
fi
como "$PGBIN/pg_ctl" -D "$RUN/pg" status >/dev/null 2>&1 ||
    como "$PGBIN/pg_ctl" -D "$RUN/pg" -l "$RUN/pg.log" -w -o "-h 127.0.0.1 -p 55432 -k $RUN/pgsock" start >/dev/null
head -1 "$RUN/pg/postmaster.pid" > "$RUN/pg.pid"

PSQL="env PGOPTIONS=-cclient_min_messages=warning psql -h 127.0.0.1 -p 55432 -U postgres -X -q -v ON_ERROR_STOP=1"
$PSQL -d postgres -c "DROP DATABASE IF EXISTS deltagrid WITH (FORCE)" -c "CREATE DATABASE deltagrid"
for f in "$RAIZ"/db/*.sql; do [ -f "$f" ] && $PSQL -d deltagrid -f "$f" >/dev/null; done

# El sustituto se compila si falta o si algún fuente es más nuevo, y se reinicia siempre.
if [ ! -f "$DLL" ] || [ -n "$(find "$STUB" -maxdepth 1 \( -name '*.cs' -o -name '*.csproj' \) -newer "$DLL")" ]; then
    dotnet build "$STUB/SqlServerStandIn.csproj" -v q -nologo >/dev/null
fi
detener_sqlserver
nohup dotnet "$DLL" 14330 "Host=127.0.0.1;Port=55432;Database=deltagrid;Username=postgres" > "$RUN/sqlserver.log" 2>&1 &
echo $! > "$RUN/sqlserver.pid"
for i in $(seq 50); do (exec 3<>/dev/tcp/127.0.0.1/14330) 2>/dev/null && break; sleep 0.2; done
kill -0 "$(cat "$RUN/sqlserver.pid")" 2>/dev/null && (exec 3<>/dev/tcp/127.0.0.1/14330) 2>/dev/null ||
    { echo "El sustituto de SQL Server no contesta; ver run/sqlserver.log" >&2; exit 1; }

echo "PostgreSQL: 127.0.0.1:55432, base deltagrid (pid $(cat "$RUN/pg.pid"), log run/pg.log)"
echo "SQL Server (sustituto): 127.0.0.1:14330 (pid $(cat "$RUN/sqlserver.pid"), log run/sqlserver.log)"
