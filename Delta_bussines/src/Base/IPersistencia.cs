namespace Delta_bussines.Base
{
    /// <summary>
    /// Marca de las clases de persistencia (PerConfig). Una persistencia primaria comparte su
    /// conexión y transacción, que se leen por nombre (HeredarConexionTransaccionDe).
    /// </summary>
    public interface IPersistencia
    {
    }
}
