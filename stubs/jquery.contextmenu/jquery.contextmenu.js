/*
 * Stand-in for the jQuery context menu plugin that the grid's emitted script calls; no package
 * registry serves it. Embedded in Delta_webControl as "Delta_webControl.js.jquery.contextmenu.js".
 * Only what Delta_grid.Configuracion.cs calls:
 *   $(selector).contextmenu({ width, items: [{ icon, text, alias, type, action }], onShow: function (menu) {...} }, id);
 *   menu.applyrule({ name, disable: true, items: [alias, ...] });
 * A right click on the element opens the menu at the pointer. type 'splitLine' is a separator,
 * any other item is a row (icon + html text) whose action runs on click unless a rule disabled it.
 */
(function ($) {
    $.fn.contextmenu = function (opciones, id) {
        var op = $.extend({ width: 150, items: [], onShow: null }, opciones);
        var idMenu = 'cmenu_' + String(id || 'menu').replace(/[^A-Za-z0-9_\-]/g, '_');
        $('#' + idMenu).remove();

        var $menu = $('<div class="cmenu_panel"></div>').attr('id', idMenu).css({ width: op.width }).hide().appendTo('body');
        $.each(op.items, function (i, item) {
            if (item.type == 'splitLine') {
                $menu.append('<div class="cmenu_split"></div>');
                return;
            }
            var $fila = $('<div class="cmenu_item"></div>').attr('data-alias', item.alias || '');
            if (item.icon) $fila.append($('<img class="cmenu_icon" alt="" />').attr('src', item.icon));
            $fila.append($('<span class="cmenu_text"></span>').html(item.text || ''));
            $fila.on('click', function () {
                if ($fila.hasClass('cmenu_disabled')) return false;
                ocultar();
                if (typeof (item.action) == 'function') item.action.call(this, item);
                return false;
            });
            $menu.append($fila);
        });

        var menu = {
            applyrule: function (regla) {
                $.each((regla && regla.items) || [], function (i, alias) {
                    $menu.find('.cmenu_item[data-alias="' + alias + '"]').toggleClass('cmenu_disabled', !!regla.disable);
                });
            }
        };

        function ocultar() {
            $menu.hide();
            $(document).off('mousedown.' + idMenu + ' keydown.' + idMenu);
        }

        this.off('contextmenu.cmenu').on('contextmenu.cmenu', function (e) {
            $menu.find('.cmenu_item').removeClass('cmenu_disabled');
            if (typeof (op.onShow) == 'function') op.onShow.call(this, menu);
            $menu.css({ left: e.pageX, top: e.pageY }).show();
            $(document).off('mousedown.' + idMenu + ' keydown.' + idMenu)
                .on('mousedown.' + idMenu, function (ev) { if (!$(ev.target).closest($menu).length) ocultar(); })
                .on('keydown.' + idMenu, function (ev) { if (ev.which == 27) ocultar(); });
            return false;
        });
        return this;
    };
})(jQuery);
