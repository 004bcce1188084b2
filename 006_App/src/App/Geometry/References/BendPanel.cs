using System.Windows.Forms;
using ColourScheme;

namespace App.Geometry.References
{
    /// <summary>
    /// gridEXRow is passed by reference, so a handler can replace the row the caller sees.
    /// </summary>
    internal delegate void UserEditRowHandler(string columnName, object cellValue, ref Janus.Windows.GridEX.GridEXRow gridEXRow,
            Janus.Windows.GridEX.GridEXColumn col);

    internal interface INestingHost
    {
        UserControl GetPanel();

        void SetTitle(string title);

        void SetStatus(string status);

        int GetCount();

        bool IsValid();
    }

}
