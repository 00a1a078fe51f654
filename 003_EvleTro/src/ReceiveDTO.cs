/*
 * Holds a reply made of an integer code, untyped data and a message.
 */
namespace EvleTro
{
    public class ReceiveDTO
    {
        public int code { get; set; }
        public object data { get; set; }
        public string message { get; set; }
    }
}
