/*
 * Parameterless callback delegate signalled for initialization.
 */
namespace Facebook.Unity
{
    public delegate void InitDelegate();
}
