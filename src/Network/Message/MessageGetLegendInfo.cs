/*
 * Requests the legend event summary and assembles it into one LegendInfo object.
 * ResLegendCircleResult and ResLegendMissionResult are the shapes of single entries in the circle
 * and mission result arrays, with every field a nullable int. The callback first reads the
 * current, previous and next schedule ids. Then, for each of the current and previous schedules
 * that is nonzero, it reads a circle result array and a mission result array through GetResultData
 * and passes each to the matching LegendInfo setter. InfoData is assigned only when every required
 * piece parsed.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Network
{
    /// <summary>
    /// Shape of one element of current_legend_circle_result or previous_legend_circle_result,
    /// filled by JsonHelper.FromJson inside GetResultData.
    /// </summary>
    [JsonSerializable()]
    public class ResLegendCircleResult {
        public readonly Nullable<int> legend_circle_id; // 開催レジェンドスケジュールID
        public readonly Nullable<int> circle_number; // サークル番号

        public readonly Nullable<int> legend_level;     // 開催レジェンドレベル
        public readonly Nullable<int> item_id;          // アイテムID

        public readonly Nullable<int> entry_viewed;     // エントリー場面のエフェクト
        public readonly Nullable<int> result_viewed;    // リザルト場面のエフェクト

        public readonly Nullable<int>  slot_flg;        // -1：未使用 0：初期スロットの使用，1：GP課金の使用
        public readonly Nullable<int>  goal_diff;        // 得失点差
        public readonly Nullable<int>  win;             // 勝
        public readonly Nullable<int>  lose;            // 負
        public readonly Nullable<int>  draw;            // 分
    }

    /// <summary>
    /// Shape of one element of current_legend_mission_result or previous_legend_mission_result,
    /// filled the same way as the circle results.
    /// </summary>
    [JsonSerializable()]
    public class ResLegendMissionResult {
        public readonly Nullable<int> legend_circle_id;     // 開催レジェンドスケジュールID
        public readonly Nullable<int> legend_mission_id;    // 開催レジェンドミッションマスターID
        public readonly Nullable<int> circle_number;        // サークル番号

        public readonly Nullable<int> mission_number;       // ミッション番号

        public readonly Nullable<int> challenge_cnt;        // 挑戦回数
        public readonly Nullable<int> success_cnt;          // 成功回数
    }

    public class MessageGetLegendInfo : Message
    {
        public MessageGetLegendInfo(Callback callback, CallbackErrorDialog callbackErrorDialog = null)
            : base(Command.GetLegendInfo, callback, callbackErrorDialog)
        {
        }

        public LegendInfo InfoData
        {
            get;
            private set;
        }

        // 表示されるインフォメーションの一部位が正常に取得できなかった場合の対応
        private int datacnt = 0;

        protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
        {
            url = GetUrlWithStandardParam(Command);
            return true;
        }

        protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
        {
            if (!success)
            {
                return false;
            }
            // The LegendInfo is built locally and published to InfoData only at the end, so a
            // failure part way leaves InfoData as it was.
            LegendInfo  LEGENDINFO = new LegendInfo();

            // 現在の開催レジェンドスケジュールID
            int currentLegendScheduleId;
            // All three schedule ids are required, in this order; the first missing one returns
            // false before any result array is read.
            if (!GetData(data, "current_legend_schedule_id", out currentLegendScheduleId))
            {
                UnityEngine.Debug.Log("<color=lime>current_legend_schedule_id not hound</color>");
                return false;
            }
            UnityEngine.Debug.Log("<color=green>current_legend_schedule_id is get</color>" + currentLegendScheduleId);
            LEGENDINFO.legend_schedule_id = currentLegendScheduleId;

            // 先週の開催レジェンドスケジュールID
            int previousLegendScheduleId;
            if (!GetData(data, "previous_legend_schedule_id", out previousLegendScheduleId))
            {
                UnityEngine.Debug.Log("<color=lime>previous_legend_schedule_id not hound</color>");
                return false;
            }
            UnityEngine.Debug.Log("<color=green>previous_legend_schedule_id is get</color>" + previousLegendScheduleId);
            LEGENDINFO.previous_legend_schedule_id = previousLegendScheduleId;

            // 来週の開催レジェンドスケジュールID
            int nextLegendScheduleId;
            if (!GetData(data, "next_legend_schedule_id", out nextLegendScheduleId))
            {
                UnityEngine.Debug.Log("<color=lime>next_legend_schedule_id not hound</color>");
                return false;
            }
            // The next schedule id is only stored; no result arrays are read for it.
            LEGENDINFO.next_legend_schedule_id = nextLegendScheduleId;
            UnityEngine.Debug.Log("<color=green>next_schedule_id is get = </color>" + nextLegendScheduleId);

            // サークル結果
            Dictionary<int, ResLegendCircleResult> circle_result = null;
            // A current schedule id of 0 skips both current result arrays, so neither
            // CircleDataSet nor MissionDataSet is called for that reply.
            if (LEGENDINFO.legend_schedule_id != 0)
            {
                if (!GetResultData<ResLegendCircleResult>(data, out circle_result, "current_legend_circle_result" , datacnt))
                {
                    return false;
                }
                UnityEngine.Debug.Log("<color=green>legend_circle_result is get</color>");
                // サークルデータ（討伐数、現在のレジェンドレベル、レア度）獲得完了
                LEGENDINFO.CircleDataSet(circle_result);
            }

            // クリア（未クリア、クリア済み最後のクリアいくつで止まっているか）
            datacnt = 0;
            Dictionary<int, ResLegendMissionResult> mission_result = null;
            if (LEGENDINFO.legend_schedule_id != 0)
            {
                if (!GetResultData<ResLegendMissionResult>(data, out mission_result, "current_legend_mission_result" , datacnt)) 
                {
                    return false;
                }
                UnityEngine.Debug.Log("<color=green>legend_mission_result is get</green>");
                // ミッションデータ（ミッションクリア率、現在のミッション段階、ミッションの難易度）獲得完了
                LEGENDINFO.MissionDataSet(mission_result);
            }

            // result[先々週（1週間前）]のデータが存在しているか
            datacnt = 0;
            Dictionary<int, ResLegendCircleResult> pre_cir_result = null;
            // The previous week's two arrays follow the same rule, gated on
            // previous_legend_schedule_id instead of the current id.
            if (LEGENDINFO.previous_legend_schedule_id != 0)
            {
                if (!GetResultData<ResLegendCircleResult>(data, out pre_cir_result, "previous_legend_circle_result" , datacnt))
                {
                    return false;
                }
                UnityEngine.Debug.Log("<color=green>legend_circle_result is get</color>");
                // サークルデータ（討伐数、現在のレジェンドレベル、レア度）獲得完了
                LEGENDINFO.PreCircleDataSet(pre_cir_result);
            }

            // クリア（未クリア、クリア済み最後のクリアいくつで止まっているか）
            datacnt = 0;
            Dictionary<int, ResLegendMissionResult> pre_mission_result = null;
            if (LEGENDINFO.previous_legend_schedule_id != 0)
            {
                if (!GetResultData<ResLegendMissionResult>(data, out pre_mission_result, "previous_legend_mission_result" , datacnt)) 
                {
                    return false;
                }
                UnityEngine.Debug.Log("<color=green>legend_circle_result is get</color>");
                // ミッションデータ（ミッションクリア率、現在のミッション段階、ミッションの難易度）獲得完了
                LEGENDINFO.PreMissionDataSet(pre_mission_result);
            }

            // Reached only after each of the four result arrays either parsed or was skipped
            // because its schedule id was 0.
            InfoData = LEGENDINFO;
            datacnt = 0;
            return true;
        }

        /// <summary>
        /// Turns the JSON array under key into a dictionary whose keys count up from cnt + 1 in
        /// array order. cnt is passed by value, so the caller's datacnt stays unchanged; with cnt 0
        /// and three elements the keys are 1, 2 and 3. Type is the name of the generic parameter
        /// here.
        /// </summary>
        private static bool GetResultData<Type>(IDictionary data, out Dictionary<int, Type> temp, string key , int cnt) {

            temp = null;

            List<object> dicSource;
            if (!GetData(data, key, out dicSource)) {
                UnityEngine.Debug.Log("<color=red>Not Data</color>");
                return false;
            }

            Dictionary<int, Type> dicTemp = new Dictionary<int, Type>();
            // A null array gives an empty dictionary, which the caller still passes to its
            // LegendInfo setter.
            if (dicSource != null) {
                foreach (object dataSource in dicSource) {

                    IDictionary    source = dataSource as IDictionary;

                    // A non-object element or a failed deserialization fails the whole array and
                    // leaves temp null.
                    if (source == null) {
                        UnityEngine.Debug.Log("<color=red>Source is null</color>");
                        return false;
                    }

                    Type dataTemp;

                    if (!JsonHelper.FromJson(source, out dataTemp)) {
                        UnityEngine.Debug.Log("<color=red>Source.FromJson is not</color>");
                        return false;
                    }

                    // Incrementing before Add makes the first key cnt + 1, never cnt itself.
                    cnt += 1;

                    dicTemp.Add(cnt,dataTemp);
                }
            }

            temp = dicTemp;

            return true;
        }
    }
}
