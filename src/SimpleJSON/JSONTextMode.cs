/*
 * JSON text output styles: compact, which is the default, or indented.
 */
namespace SimpleJSON
{
    public enum JSONTextMode
    {
        Compact,
        Indent
    }
}
