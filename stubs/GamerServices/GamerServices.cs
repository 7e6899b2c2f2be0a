// Stand-in for XNA's Microsoft.Xna.Framework.GamerServices, the Xbox LIVE sign-in and guide
// service, which is not rebuilt: the component does nothing and no guide overlay is ever shown.
namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game) { }
    }

    public static class Guide
    {
        public static bool IsVisible { get { return false; } }
    }
}
