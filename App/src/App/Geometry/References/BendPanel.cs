/*
 * Declares a grid-edit callback whose row is passed by reference, and a host contract that loads
 * nesting XML, handles messages, returns a code and says whether it can close.
 */
using System.Windows.Forms;
using ColourScheme;

namespace App.Geometry.References
{
    internal delegate void UserEditRowHandler(string columnName, object cellValue, ref Janus.Windows.GridEX.GridEXRow gridEXRow,
            Janus.Windows.GridEX.GridEXColumn col);

    internal interface INestingHost
    {
        UserControl GetHostControl();

        void LoadNestingXml(string path);

        void HandleNestingEvent(string message);

        int GetReturnCode();

        bool CanClose();
    }

}
