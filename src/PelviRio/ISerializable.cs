namespace PelviRio
{
    /// <summary>
    /// A type that writes its values to, or reads them from, an archive with one Serialize method.
    /// </summary>
    public interface ISerializable
    {
        void Serialize(IArchive ar);
    }
}
