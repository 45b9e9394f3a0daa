namespace PririTia.aeConnectorGoogleBigQuery
{
    /// <summary>Google BigQuery accounts.</summary>
    internal class AeXB2z3x : ConnectorAccounts<AeXB2z3x> { }
}
