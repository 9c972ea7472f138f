/*
 * Holds CNickNameData, a JSON-serializable shape with id, nickname and created_at fields.
 */
namespace Network
{
    [JsonSerializable()]
    public class CNickNameData
    {
        public int		id;
        public string	nickname;
        public string	created_at;
    }
}
