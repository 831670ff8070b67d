/*
 * Holds app-wide constants: preference key strings, hint recovery limits, the unlock count on
 * clear, the save file name, store and developer links, ad identifiers, and Japanese and English
 * share text. adTestMode is the only member not fixed at compile time; it is a mutable static
 * flag.
 */
using UnityEngine;

namespace AppProperty
{
    /// <summary>
    /// A static class cannot be instantiated. The values of const members are copied into each
    /// calling assembly at compile time, so changing any of them requires those callers to be
    /// rebuilt.
    /// </summary>
    public static class Define
    {
        public const string KEY_FOR_RECOVER_DATETIME = "REC_DTTM";			//ヒントの回復時刻キー
        public const string KEY_FOR_RECOVER_COUNT = "REC_CNT";				//ヒントの回復回数キー

        /// <summary>
        /// Two limits work together here: the stored recovery setting is capped at 9999, and each
        /// recovery restores a fixed 3 hints.
        /// </summary>
        public const int MAX_HINT_COUNT_FOR_RECOVER = 9999;		//ヒント回数を回復させる際の、回復設定値ヒント回数の最大値
        public const int HINT_COUNT_FOR_RECOVER = 3;			//ヒント回数を回復させる際の、回復ヒント回数
        public const int MaxRayRefractorCount = 200;			//密度の大きさにかかわる光の屈折率
        public const int COUNT_FOR_UNLOCK_BY_CLEAR = 5;			//クリアしたときに解析される解放カウント数（ここでは5）

        public const string SAVE_FILE_NAME = "SAVE_V1.0.0";		//セーブファイルの名称

        //アプリURL
        public const string APP_STORE_URL_JP = "https://itunes.apple.com/jp/app/idYOUR_IOS_APP_ID?l=ja&ls=1&mt=8";
        public const string APP_STORE_URL_EN = "https://itunes.apple.com/us/app/idYOUR_IOS_APP_ID?l=ja&ls=1&mt=8";
        public const string GOOGLE_PLAY_URL = "https://play.google.com/store/apps/details?id=YOUR_ANDROID_APP_ID";

        //開発者情報
        public const string MAIL_ADRESS = "contact@mail.example";						//問い合わせ先のメールアドレス
        public const string MORE_APPS_URL = "https://play.google.com/store/apps/developer?id=ELRAREN";		//もっと遊ぶ
        public const string PR_URL = "http://promotion.example/pr/promotion.html";					//宣伝

        //広告関連（MAIO）
        public const string MaioMediaId = "YOUR_MAIO_MEDIA_ID"; //メディアID

        //広告情報
        public const string AdxUnitIdBanner1 = "YOUR_ADX_BANNER_UNIT_ID_1";								//バナーユニットID
        public const string AdxUnitIdBanner2 = "YOUR_ADX_BANNER_UNIT_ID_2";								//バナーユニットID
        public const string AdxUnitIdMovie = "YOUR_ADX_MOVIE_UNIT_ID";								//動画アドフレキセル
        public const string NendSpotIdMovie = "YOUR_NEND_SPOT_ID";											//ネンド動画広告
        public const string NendApiKeyMovie = "YOUR_NEND_API_KEY";		//ネンドAPIキー

        public const string COUNT_FOR_INTER_AD_SHOW = "CFIAS";	//インタースティシャル広告の表示頻度を操作するためのキー（CFIAS: Count For Inter Ad Show)

        //シェア関連 IOS
        public const string IOS_APP_ID = "YOUR_IOS_APP_ID"; //IphoneアプリID
        //シェア関連 Android
        public const string ANDROID_APP_ID = "YOUR_ANDROID_APP_ID";       //AndoridアプリID
        //SNSに投稿した時の文言（日本語版）
        public const string APP_NAME_JP = "脱出のじかん～呪われた家の古井戸～";
        public const string APP_SHARE_STRING_JP = "呪われた家の謎を解いて脱出しよう！『脱出のじかん～呪われた家の古井戸～』";
        /// <summary>
        /// The tags are separated by spaces and each begins with '#', so the whole string can be
        /// appended after the share string.
        /// </summary>
        public const string APP_SHARE_TAG_JP = "#脱出ゲーム #脱出のじかん #脱出 #拡散希望";

        //SNSに投稿した時の文言（英語版）
        public const string APP_NAME_EN = "Escape Time - Cursed house";
        /// <summary>
        /// The English constants mirror the Japanese ones, forming parallel triples of app name,
        /// share string and tags.
        /// </summary>
        public const string APP_SHARE_STRING_EN = "Escape from the cursed house!『Escape Time - Cursed house』";
        public const string APP_SHARE_TAG_EN = "#EscapeGame #Escape";

        //広告情報
        public static bool adTestMode = false;
    }
}
