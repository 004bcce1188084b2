/*
 * Declares callbacks for renesting and for sheet selection, a contract that encodes and decodes
 * MemoryStreams, and a reference contract with a settable spacing and a read-only product ID list.
 */
using System.Collections.Generic;
using AtlasManaged;

namespace App.Editing
{
    internal delegate void RenestHandler(Dictionary<string, Dictionary<int, List<LayeredGeometry>>> kits, List<LayeredGeometry> others);

    internal delegate void SheetSelectedHandler(LayeredSheet selectedSheet);

    public interface ICipherProvider
    {
        System.IO.MemoryStream Encode(System.IO.MemoryStream memoryStream);

        System.IO.MemoryStream Decode(System.IO.MemoryStream memoryStream);
    }

    public interface IExternalReference
    {
        double Spacing { get; set; }

        List<string> ProductIDs { get; }
    }
}
