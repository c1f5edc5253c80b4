/*
 * Switches the grid to read-only use by hiding the edit, new and import buttons. It then has
 * ControlDato load the user configuration for the table type, runs the configured query and binds
 * the resulting rows to grdRegistros.
 */
using Delta_entidad.Base;
using Delta_entidad.EntidadesControl;
using Fenvimex.Clases;
using static Fenvimex.Estaticos.Enumerados;
using Delta_webrender.Dynamic;
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Delta_webControl.DynamicData
{
    public partial class Delta_grid : WebControl, INamingContainer
    {
		protected internal void ConfigurarTablaSoloConsulta()
		{
			this.btnEditarExcel.Visible = false;

			this.btnNuevo.Visible = false;

			this.BtnImportarDatos.Visible = false;

			// A ClaveTipoTabla of zero or less is passed as -1.
			Comun.EjecutarMetodoObjGet(ControlDato, "CargarConfiguracionUser", null, ClaveTipoTabla > 0 ? ClaveTipoTabla : -1);

			var informacionUsers = (Cat_tipo_gral)Comun.ObtenerValorPropiedad(ControlDato, "InformacionUsers");

			// When a configuration is returned, its query replaces any Query_Ejecutar already set.
			if (informacionUsers != null) Query_Ejecutar = informacionUsers.consulta;

			// Throws only when there is neither a configuration nor an existing query.
			if (string.IsNullOrWhiteSpace(Query_Ejecutar) && informacionUsers == null)
			{
				throw new Exception("No se ha configurado un Query para rellenar la tabla");
			}

			var _Data = (DataTable)Comun.EjecutarMetodoObjGet(ControlDato, "EjecutarComando", Query_Ejecutar, MostrarFiltro, DatoFiltroPanel, TablaControles?.listaCamposDibujar, ParametrosFiltroLista);

			// Grid formatting is applied only when the configuration lists at least one field.
			if (informacionUsers != null && informacionUsers.campos != null && informacionUsers.campos.Count > 0)
			{
				ctrlGrid.AplicarFormatoGrid(this.Page, this.GetType(), TipoBaseControl, grdRegistros, null, informacionUsers, false, false, null, new TIPO_OPERACION_GRID[0]);
			}

			grdRegistros.DataSource = _Data.DefaultView;

			grdRegistros.DataBind();

		}
	}
}
