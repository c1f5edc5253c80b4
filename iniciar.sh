#!/bin/bash
# Inicia los sitios: compila si hace falta, levanta la base de datos (db/iniciar_bd.sh), un servidor FastCGI de Mono
# por sitio y nginx (configuración de web/nginx.conf.plantilla; pid, temporales y logs en run/).
#   ./iniciar.sh           en primer plano; Ctrl+C detiene lo que inició
#   ./iniciar.sh --fondo   vuelve cuando los sitios responden (CI)
#   ./iniciar.sh detener   detiene lo que inició --fondo
set -e
RAIZ=$(cd "$(dirname "$0")" && pwd)
RUN=$RAIZ/run
SITIO010=$RAIZ/SitioRenlaTec/src
SITIO009=$RAIZ/DeltaGrid_v2_Imp/src

detener() {
    for f in "$RUN/nginx.pid" "$RUN/fcgi-010.pid" "$RUN/fcgi-009.pid"; do
        if [ -f "$f" ]; then kill "$(cat "$f")" 2>/dev/null || true; rm -f "$f"; fi
    done
    "$RAIZ/db/iniciar_bd.sh" detener || true
}

if [ "$1" = detener ]; then detener; exit 0; fi

# Compila si falta un sitio o algún fuente es más nuevo que su ensamblado.
DLL=$SITIO010/bin/SitioRenlaTec.dll
if [ ! -f "$DLL" ] || [ ! -f "$SITIO009/bin/DeltaGrid_v2_Imp.dll" ] || [ -n "$(find "$RAIZ" \( -path "$RUN" -o -name bin -o -name obj -o -name node_modules \) -prune -o \( -name '*.cs' -o -name '*.csproj' -o -name '*.props' \) -newer "$DLL" -print -quit)" ]; then
    dotnet build "$RAIZ/DeltaGrid.slnx"
fi

mkdir -p "$RUN/nginx"
"$RAIZ/db/iniciar_bd.sh"
trap 'detener; exit 1' INT TERM

iniciar_fcgi() { # sitio, carpeta
    rm -f "$RUN/fcgi-$1.sock"
    MONO_IOMAP=all nohup fastcgi-mono-server4 --applications=/:"$2" --socket=unix:"$RUN/fcgi-$1.sock" \
        --printlog --loglevels=Standard > "$RUN/fcgi-$1.log" 2>&1 &
    echo $! > "$RUN/fcgi-$1.pid"
}
iniciar_fcgi 010 "$SITIO010"
iniciar_fcgi 009 "$SITIO009"

sed -e "s|@RUN@|$RUN|g" -e "s|@RAIZ@|$RAIZ|g" -e "s|@USUARIO@|$(id -un)|g" "$RAIZ/web/nginx.conf.plantilla" > "$RUN/nginx.conf"
nginx -p "$RUN" -e "$RUN/nginx-error.log" -c "$RUN/nginx.conf"

# Espera a que cada sitio conteste (la primera petición compila sus páginas).
for url in http://127.0.0.1:8080/Publicas/PaginaDeltaGrid.aspx http://127.0.0.1:8090/FrmPrueba.aspx; do
    for i in $(seq 120); do
        codigo=$(curl -s -o /dev/null -w '%{http_code}' --max-time 60 "$url" || true)
        case $codigo in 000|502|503|504) sleep 1 ;; *) break ;; esac
    done
    [ "$codigo" = 200 ] || { echo "$url no contesta (HTTP $codigo); ver run/*.log" >&2; detener; exit 1; }
done

echo "Sitio 010: http://127.0.0.1:8080/   (p. ej. http://127.0.0.1:8080/Ejemplos/GridBasico.aspx)"
echo "Sitio 009: http://127.0.0.1:8090/   (http://127.0.0.1:8090/FrmPrueba.aspx)"
[ "$1" = --fondo ] && exit 0
echo "Ctrl+C para detener."
trap 'detener; exit 0' INT TERM
wait
detener
