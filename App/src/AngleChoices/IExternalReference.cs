/*
 * Declares a contract for objects that carry a settable ProductID string.
 */
namespace AngleChoices
{
    public interface IExternalReference
    {
        string ProductID { get; set; }
    }
}
