// Stands in for the phone's start: sets up the platform (the screen and commands come later).
namespace PhoneHost
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            PhonePlatform.Init();
        }
    }
}
