/*
 * Status enum where SUCCESS is 0 and FALSE is 1.
 */
namespace CommonFiles
{
    public class ErrorClass
    {
        public enum error
        {
            SUCCESS = 0,
            FALSE = 1
        }

        public ErrorClass()
        {
        }
    }
}
