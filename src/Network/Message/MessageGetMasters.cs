/*
 * Downloads the master data tables along with their versions. Two modes are chosen by
 * GET_MASTER_URL, which MessageGetMasterVersions may have set. With the URL, versions and masters
 * arrive as strings that are each decrypted, decompressed and parsed as JSON; without it, both are
 * read as plain objects. The versions object drives the result: for every key in it the matching
 * master string must exist, so both dictionaries end up with the same keys.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
    public class MessageGetMasters : Message
    {
        public MessageGetMasters(Callback callback)
            : base(Command.GetMasters, callback)
        {
        }

        public Dictionary<string, int> Versions
        {
            get;
            private set;
        }

        public Dictionary<string, string> Datas
        {
            get;
            private set;
        }

        protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
        {
            if (string.IsNullOrEmpty(Settings.Instance.Current.GET_MASTER_URL) == false) {
                url = Settings.Instance.Current.GET_MASTER_URL;
            } else {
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

            IDictionary versions;
            IDictionary datas;
            // The setting is read again here rather than remembered from SendContent, so the
            // branch follows its value at reply time.
            if (string.IsNullOrEmpty(Settings.Instance.Current.GET_MASTER_URL) == false) {
                string versions2;
                if (!GetData(data, "versions", out versions2)) {
                    return false;
                }

                string datas2;
                if (!GetData(data, "masters", out datas2)) {
                    return false;
                }

                // Decoding starts only after both fields were found. Each string goes through
                // Decrypt, then Decompress on Decrypt's output, then MiniJSON.
                string versions3 = MasterDataUtility.Decrypt(versions2);
                string versions4 = MasterDataUtility.Decompress(versions3);

                string datas3 = MasterDataUtility.Decrypt(datas2);
                string datas4 = MasterDataUtility.Decompress(datas3);

                versions = (IDictionary)MiniJSON.Json.Deserialize(versions4);
                if (MiniJSON.Json.LastDecodeSuccessful() == false) {
                    return false;
                }

                datas = (IDictionary)MiniJSON.Json.Deserialize(datas4);
                if (MiniJSON.Json.LastDecodeSuccessful() == false) {
                    return false;
                }

            } else {
                if (!GetData(data, "versions", out versions)) {
                    return false;
                }

                if (!GetData(data, "masters", out datas)) {
                    return false;
                }
            }

            // 辞書型へ変換
            Dictionary<string, int> tempVersions = new Dictionary<string, int>();
            Dictionary<string, string> tempDatas = new Dictionary<string, string>();
            // Only keys in versions are visited. A key present in masters but not in versions is
            // dropped, and a key in versions with no master string fails the call.
            foreach(DictionaryEntry item in versions)
            {
                string key = (string)item.Key;

                int    value;
                if (!GetData(versions, key, out value))
                {
                    return false;
                }
                tempVersions.Add(key , value);

                string temp;
                if (!GetData(datas, key, out temp))
                {
                    return false;
                }
                temp = Utility.EraseUtfBom(temp);
                tempDatas.Add(key , temp);
            }

            // Both properties are assigned together, and only after every key succeeded.
            Versions = tempVersions;
            Datas = tempDatas;

            return true;
        }
    }
}
