/*
 * Empty class whose name the tests use as an AppContext switch string.
 */
namespace Toggling
{
    public class FreeFvdForWebDownloaderConfigToggle
    {
    }
}
