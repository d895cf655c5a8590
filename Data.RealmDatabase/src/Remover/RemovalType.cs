namespace Data.RealmDatabase.Remover
{
    /// <summary>
    /// How far a removal reaches.
    /// </summary>
    public enum RemovalType
    {
        /// <summary>
        /// Removes the object and the objects it owns.
        /// </summary>
        Cascading,

        /// <summary>
        /// Removes the object and the objects it owns that were never sent to the server.
        /// </summary>
        OnlyUnsynced,

        /// <summary>
        /// Removes the object itself.
        /// </summary>
        Permanent,

        Default = Cascading
    }
}
