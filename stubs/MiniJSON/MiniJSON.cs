// Stand-in for the MiniJSON library: SocialScript only names its namespace.
namespace MiniJSON { }
