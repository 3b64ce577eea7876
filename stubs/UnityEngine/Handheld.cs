// Stand-in for the engine's device feedback (UnityEngine.Handheld): there is no device to shake, so a vibration is printed.
namespace UnityEngine
{
    public static class Handheld
    {
        public static void Vibrate()
        {
            System.Console.WriteLine("Vibrate");
        }
    }
}
