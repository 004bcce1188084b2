/*
 * Declares a parameterless delegate that signals that results have changed.
 */
namespace App.Geometry.Proximity
{
    internal delegate void ResultsChangedHandler();
}
