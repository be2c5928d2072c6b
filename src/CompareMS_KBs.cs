/*
 * Declares an empty internal class in the MelneVia namespace, holding no members or state.
 */
using System.Windows.Forms;



namespace MelneVia
{
    class CompareMS_KBs
    {
    }
}
