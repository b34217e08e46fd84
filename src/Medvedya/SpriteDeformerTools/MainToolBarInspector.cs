/*
 * Toolbar modes for the inspector, with explicit values from zero to three.
 */
namespace Medvedya.SpriteDeformerTools
{
    public enum MainToolBarInspector
    {
        STANDART = 0,
        EDIT_VERTICS = 1,
        EDIT_BOUNDS = 2,
        EDIT_COLOR = 3
    }
}
