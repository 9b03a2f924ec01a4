namespace BravoVex.MTPManager
{
    /// <summary>
    /// Specifies whether the configuration object is in selected type mode or selected signature mode.
    /// </summary>
    enum SymConfigListType : byte
    {
        /// <summary>
        /// Numeric values are explicit because the enum is byte-backed; keep them stable if they
        /// are persisted or compared as numbers.
        /// </summary>
        SelectedSignatures = 0,
        SelectedTypes = 1
    }
}
