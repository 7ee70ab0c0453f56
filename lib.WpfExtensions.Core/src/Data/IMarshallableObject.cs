namespace lib.WpfExtensions.Core.Data
{
    /// <summary>
    /// Optional interface for objects that support marshalling.
    /// </summary>
    public interface IMarshallableObject
    {
        void SetMarshaller(Marshaller marshaller);
    }
}
