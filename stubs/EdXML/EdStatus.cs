// Stands in for the EdXML status library (namespace EdStatus): the status message class that the
// code creates. No member of it is called.
namespace EdStatus
{
    public class EdXmlStatus102
    {
    }
}
