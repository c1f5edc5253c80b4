/*
 * Yields default(T) as object: null for reference types, a boxed zero value otherwise.
 */
namespace Fenvimex.Clases
{
	class DefaultTipo<T>
	{
		public object ObtenerValorDefault()
		{
			return default(T);
		}
	}

}
