/*
 * Funciones de apoyo que llaman los scripts que emiten Delta_grid, Delta_editor y Delta_editor_dato
 * (recurso "Delta_webControl.js.pkCore.js"). Usa jQuery, noty (js/Notificacion) y $.window.
 */

// Bandera de cambio de la ventana de edicion; MostrarEdicion_<ID> la pone en false.
var cambio = false;

function getCambio() {
    return cambio === true;
}

// Mensaje de espera: modal arriba al centro, o dentro del elemento indicado (por ejemplo el
// UpdatePanel del grid, que al refrescarse lo quita).
function pkMsgModal(mensaje, contenedor) {
    var opciones = { text: mensaje, type: 'information', theme: 'defaultTheme', closeWith: [], timeout: false };
    if (contenedor && $('#' + contenedor).length > 0) {
        return $('#' + contenedor).noty(opciones);
    }
    opciones.layout = 'topCenter';
    opciones.modal = true;
    return noty(opciones);
}

function CerrarMsgModal() {
    if ($.noty) $.noty.closeAll();
}

// Al terminar cada peticion asincrona cierra los mensajes de espera y muestra el error, si lo hubo.
function ConfigurarAjax() {
    if (ConfigurarAjax.listo || typeof (Sys) == 'undefined' || !Sys.WebForms || !Sys.WebForms.PageRequestManager) return;
    Sys.WebForms.PageRequestManager.getInstance().add_endRequest(function (sender, args) {
        CerrarMsgModal();
        if (args.get_error() != null) {
            noty({ text: args.get_error().message, type: 'error', layout: 'topRight', theme: 'defaultTheme', timeout: 8000 });
            args.set_errorHandled(true);
        }
    });
    ConfigurarAjax.listo = true;
}

// Abre una pagina (pantallas de configuracion) en una ventana modal; alCerrar es opcional.
function MostrarVentana(titulo, url, alCerrar) {
    return $.window({
        title: titulo,
        url: url,
        showModal: true,
        draggable: false,
        minimizable: false,
        bookmarkable: false,
        scrollable: true,
        width: $(window).innerWidth() - 100,
        height: $(window).innerHeight() - 100,
        onShow: function () { CerrarMsgModal(); },
        onClose: function (ventana) { if (typeof (alCerrar) == 'function') alCerrar(ventana); }
    });
}

function setCookie(nombre, valor) {
    document.cookie = nombre + '=' + encodeURIComponent(valor) + '; path=/';
}

function getCookie(nombre) {
    var partes = document.cookie.split(';');
    for (var i = 0; i < partes.length; i++) {
        var par = $.trim(partes[i]);
        if (par.indexOf(nombre + '=') == 0) return decodeURIComponent(par.substring(nombre.length + 1));
    }
    return null;
}

// Barra de progreso de ColumnaBarraProgreso: <div id='progressBar_x' class='default'><div></div></div>
function progress(porciento, $elemento) {
    var ancho = porciento * $elemento.width() / 100;
    $elemento.find('div').animate({ width: ancho }, 500).html(porciento + '%&nbsp;');
}
