// Stand-in for the StarMath library: the game's files import the namespace and use nothing from it.
namespace StarMath
{
    public static class StarMathLibrary
    {
    }
}
