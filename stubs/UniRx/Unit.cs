// Stand-in for UniRx's Unit (UniRx not available here): the value of events that carry nothing.
namespace UniRx
{
    public struct Unit
    {
        public static readonly Unit Default = new Unit();
    }
}
