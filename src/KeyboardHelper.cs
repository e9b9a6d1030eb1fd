/*
 * Exposes one static Hide method that callers invoke without an instance.
 */
namespace Solvador;

public static class KeyboardHelper
{
    public static void Hide()
    {
    }
}
