/*
 * Fetches the version number of every master data table. When GET_MASTER_VERSION_URL is
 * configured, the request goes there, and the reply's versions field is a string that is
 * decrypted, decompressed and parsed as JSON. An optional url field in that reply overwrites
 * GET_MASTER_URL, which MessageGetMasters reads to pick its own endpoint. Otherwise versions is
 * read as a plain object. In both cases each entry must read as an int, and the result is exposed
 * as Versions.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
    public class MessageGetMasterVersions : Message
    {
        public MessageGetMasterVersions(Callback callback)
            : base(Command.GetMasterVersions, callback)
        {
        }

        public Dictionary<string, int> Versions
        {
            get;
            private set;
        }

        protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
        {
            if (string.IsNullOrEmpty(Settings.Instance.Current.GET_MASTER_VERSION_URL) == false) {
                url = Settings.Instance.Current.GET_MASTER_VERSION_URL;
            } else {
                // Without the configured URL, the command URL is built with GetUrlWithBaseParam
                // rather than the standard parameters most messages use.
                url = GetUrlWithBaseParam(Command);
            }

            return true;
        }

        protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
        {
            if (!success)
            {
                return false;
            }
            // Test mode reports success with Versions left unassigned.
            if (NetworkTest.IsTest)
            {
                return true;
            }

            IDictionary dictionary;
            // The setting is checked again here, so this branch matches SendContent only while the
            // setting is unchanged between send and reply.
            if (string.IsNullOrEmpty(Settings.Instance.Current.GET_MASTER_VERSION_URL) == false) {
                string url;
                // A missing url is not an error; GET_MASTER_URL then keeps its current value.
                if (GetData(data, "url", out url)) {
                    Settings.Instance.Current.GET_MASTER_URL = url;
                }

                string versions;
                if (!GetData(data, "versions", out versions)) {
                    return false;
                }

                // Decompress takes Decrypt's output, so the two calls must stay in this order
                // before MiniJSON parses the result.
                string versions2 = MasterDataUtility.Decrypt(versions);
                string versions3 = MasterDataUtility.Decompress(versions2);
                dictionary = (IDictionary)MiniJSON.Json.Deserialize(versions3);
                if (MiniJSON.Json.LastDecodeSuccessful() == false) {
                    return false;
                }
            } else {
                if (!GetData(data, "versions", out dictionary)) {
                    return false;
                }
            }

            // 辞書型へ変換
            Dictionary<string, int> temp = new Dictionary<string, int>();
            foreach(DictionaryEntry item in dictionary)
            {
                string key = (string)item.Key;

                int    value;
                // Every value is re-read through GetData as an int; one value that is not an int
                // fails the whole table.
                if (!GetData(dictionary, key, out value))
                {
                    return false;
                }

                temp.Add(key , value);
            }

            Versions = temp;

            return true;
        }
    }
}
