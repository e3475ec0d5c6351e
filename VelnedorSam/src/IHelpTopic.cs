/*
 * Lets a type supply the help topic string to show for it.
 */
namespace Velnedor.Sam
{
    interface IHelpTopic
    {
        string HelpTopic { get; }
    }
}
