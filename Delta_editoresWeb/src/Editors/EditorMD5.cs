/*
 * A password box whose Text is a stored hash. SetText loads the current value into a hidden field
 * and the box. Text returns that hidden value unless "Cambiar" is checked, in which case it
 * returns Comun.getMD5 of what was typed.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Fenvimex.Clases;
using System.ComponentModel;

namespace Delta_editoresWeb.Editors
{
    [DefaultProperty("Text")]
    [ToolboxData("<{0}:EditorMD5 runat=server></{0}:EditorMD5>")]
    public class EditorMD5 : System.Web.UI.WebControls.Panel
    {

        private TextBox dato = new TextBox();
        private HiddenField hval = new HiddenField();
        private CheckBox check = new CheckBox() { Text = "Cambiar" };

        public EditorMD5()
        {
            dato.CssClass = "Edicion";
            dato.TextMode = TextBoxMode.Password;
            this.Controls.Add(dato);
            this.Controls.Add(check);
            this.Controls.Add(hval);
        }

        public String SetText
        {
            set
            {
                hval.Value = value;
                // Password-mode text boxes do not render their Text, so the value is added as an
                // attribute instead.
                dato.Attributes.Add("value", value);
            }
        }
        
        public String Text
        {
            get
            {
                // Without Cambiar, anything typed is ignored and the stored value comes back
                // unchanged.
                if (check.Checked)
                {
                    return Comun.getMD5(dato.Text);
                }
                else
                {
                    return hval.Value;
                }
            }
        }
    }
}
