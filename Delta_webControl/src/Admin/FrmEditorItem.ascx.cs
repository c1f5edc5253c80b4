/*
 * Binds a user control to its hosting page and, once its children exist, keeps a typed reference
 * to the child control named "editor".
 */
using Delta_webControl.DynamicData;
using Delta_webrender;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Delta_webControl.Admin
{
    public class FrmEditorItem : Delta_webControl.BaseUserControl
    {
        internal Delta_editor_dato editor;

        protected override void FrameworkInitialize()
        {
            paginahost = this.Page;
            base.FrameworkInitialize();

            // Runs after base.FrameworkInitialize, when the child controls exist; the field is
            // null if "editor" is missing or of another type.
            editor = this.FindControl("editor") as Delta_editor_dato;
        }
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
