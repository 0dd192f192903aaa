using System.Windows;

namespace playlist_creator
{
    public partial class App : Application
    {
    }
}
