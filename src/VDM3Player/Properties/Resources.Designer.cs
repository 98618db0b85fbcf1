namespace VDM3Player.Properties {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションを指定して
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager のインスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VDM3Player.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、現在のスレッドの CurrentUICulture プロパティをすべての
        ///   リソース検索でオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   VDM was already started. を検索します
        ///   または別のようにローカライズされた文字列を検出します。
        /// </summary>
        internal static string TX_AP_ALREADY_START {
            get {
                return ResourceManager.GetString("TX_AP_ALREADY_START", resourceCulture);
            }
        }
        
        /// <summary>
        ///   選択した位置のビデオを 削除しますか? を検索します
        ///   または別のようにローカライズされた文字列を検出します。
        /// </summary>
        internal static string TX_AP_CHK_DEL {
            get {
                return ResourceManager.GetString("TX_AP_CHK_DEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ビデオプレイヤを終了しますか? を検索します
        ///   または別のようにローカライズされた文字列を検出します。
        /// </summary>
        internal static string TX_AP_CHK_END {
            get {
                return ResourceManager.GetString("TX_AP_CHK_END", resourceCulture);
            }
        }
        
        /// <summary>
        ///   以前保存した表示ウィンドウを表示位置に戻しますか? を検索します
        ///   または別のようにローカライズされた文字列を検出します。
        /// </summary>
        internal static string TX_AP_CHK_LD_WIN_POS {
            get {
                return ResourceManager.GetString("TX_AP_CHK_LD_WIN_POS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   現在表示しているウィンドウ位置情報を保存しますか? を検索します
        ///   または別のようにローカライズされた文字列を検出します。
        /// </summary>
        internal static string TX_AP_CHK_SV_WIN_POS {
            get {
                return ResourceManager.GetString("TX_AP_CHK_SV_WIN_POS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ビデオ上のラインを消去しますか? を検索します
        ///   または別のようにローカライズされた文字列を検出します。
        /// </summary>
        internal static string TX_AP_CHK_ULINE {
            get {
                return ResourceManager.GetString("TX_AP_CHK_ULINE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   表示ウィンドウを初期状態に戻しますか? を検索します
        ///   または別のようにローカライズされた文字列を検出します。
        /// </summary>
        internal static string TX_AP_CHK_WIN_POS_RESET {
            get {
                return ResourceManager.GetString("TX_AP_CHK_WIN_POS_RESET", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ビデオデータの位置を マスク
        /// を検索します。
        /// </summary>
        internal static string TX_AP_MASK_SEL_CHRT_DATA {
            get {
                return ResourceManager.GetString("TX_AP_MASK_SEL_CHRT_DATA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ビデオデータを マスク
        /// を検索します。
        /// </summary>
        internal static string TX_AP_MASK_SEL_VIDEO_DATA {
            get {
                return ResourceManager.GetString("TX_AP_MASK_SEL_VIDEO_DATA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   グラフデータを選択してください
        /// を検索します。
        /// </summary>
        internal static string TX_AP_SEL_CHRT_DATA {
            get {
                return ResourceManager.GetString("TX_AP_SEL_CHRT_DATA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ビデオデータを選択してください を検索します
        ///   または別のようにローカライズされた文字列を検出します。
        /// </summary>
        internal static string TX_AP_SEL_VIDEO_DATA {
            get {
                return ResourceManager.GetString("TX_AP_SEL_VIDEO_DATA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ビデオデータが存在するディレクトリを選択してください を検索します
        ///   または別のようにローカライズされた文字列を検出します。
        /// </summary>
        internal static string TX_AP_SEL_VIDEO_DIR {
            get {
                return ResourceManager.GetString("TX_AP_SEL_VIDEO_DIR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   エラー を検索します
        ///   または別のようにローカライズされた文字列を検出します。
        /// </summary>
        internal static string TX_C_ERROR {
            get {
                return ResourceManager.GetString("TX_C_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   位置[m] を検索します
        ///   または別のようにローカライズされた文字列を検出します。
        /// </summary>
        internal static string TX_C_POSITION {
            get {
                return ResourceManager.GetString("TX_C_POSITION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ビデオファイルが保存されているフォルダを選択して下さい を検索します
        ///   または別のようにローカライズされた文字列を検出します。
        /// </summary>
        internal static string TX_C_SEL_FILE {
            get {
                return ResourceManager.GetString("TX_C_SEL_FILE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   温度[K] を検索します
        ///   または別のようにローカライズされた文字列を検出します。
        /// </summary>
        internal static string TX_C_TEMP {
            get {
                return ResourceManager.GetString("TX_C_TEMP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   温度[℃] を検索します
        ///   または別のようにローカライズされた文字列を検出します。
        /// </summary>
        internal static string TX_C_TEMP_C {
            get {
                return ResourceManager.GetString("TX_C_TEMP_C", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Time を検索します
        ///   または別のようにローカライズされた文字列を検出します。
        /// </summary>
        internal static string TX_C_TIME {
            get {
                return ResourceManager.GetString("TX_C_TIME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Time [sec] を検索します
        ///   または別のようにローカライズされた文字列を検出します。
        /// </summary>
        internal static string TX_C_TIME_SEC {
            get {
                return ResourceManager.GetString("TX_C_TIME_SEC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wet を検索します
        /// </summary>
        internal static string TX_C_WET {
            get {
                return ResourceManager.GetString("TX_C_WET", resourceCulture);
            }
        }
        
        /// <summary>
        ///   エラー 選択したフォルダにはグラフデータは存在しません を検索します
        ///   または別のようにローカライズされた文字列を検出します。
        /// </summary>
        internal static string TX_ERR_CHRT_DT_NOT_FOUND {
            get {
                return ResourceManager.GetString("TX_ERR_CHRT_DT_NOT_FOUND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   エラー コンソール用データ を検索します
        ///   または別のようにローカライズされた文字列を検出します。
        /// </summary>
        internal static string TX_ERR_DTFL_NOT_FOUND {
            get {
                return ResourceManager.GetString("TX_ERR_DTFL_NOT_FOUND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   以前保存された画面表示情報が見つからない為読込できません を検索します
        ///   または別のようにローカライズされた文字列を検出します。
        /// </summary>
        internal static string TX_ERR_F_LD_SETTING {
            get {
                return ResourceManager.GetString("TX_ERR_F_LD_SETTING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   グラフデータファイルの構成ファイルを変更できなかったため、以前の情報が復元できません を検索します
        ///   または別のようにローカライズされた文字列を検出します。
        /// </summary>
        internal static string TX_ERR_F_SV_CHR_SETTING {
            get {
                return ResourceManager.GetString("TX_ERR_F_SV_CHR_SETTING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   表示ウィンドウ位置の情報ファイルを作成できなかったため保存できません を検索します
        ///   または別のようにローカライズされた文字列を検出します。
        /// </summary>
        internal static string TX_ERR_F_SV_SETTING {
            get {
                return ResourceManager.GetString("TX_ERR_F_SV_SETTING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ビデオデータのヘッダに異常があります を検索します
        ///   または別のようにローカライズされた文字列を検出します。
        /// </summary>
        internal static string TX_ERR_HISPEED_VD_FILE {
            get {
                return ResourceManager.GetString("TX_ERR_HISPEED_VD_FILE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   エラー データのファイル名またファイルの内容に異常があります を検索します
        ///   または別のようにローカライズされた文字列を検出します。
        /// </summary>
        internal static string TX_ERR_INVALID_FILE {
            get {
                return ResourceManager.GetString("TX_ERR_INVALID_FILE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   表示ウィンドウの位置情報がレジストリに保存されていませんすでに削除しますか? を検索します
        ///   または別のようにローカライズされた文字列を検出します。
        /// </summary>
        internal static string TX_ERR_SETTING_FROM_REG {
            get {
                return ResourceManager.GetString("TX_ERR_SETTING_FROM_REG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   エラー 選択したフォルダにはビデオデータは存在しません を検索します
        ///   または別のようにローカライズされた文字列を検出します。
        /// </summary>
        internal static string TX_ERR_VIDEO_DT_NOT_FOUND {
            get {
                return ResourceManager.GetString("TX_ERR_VIDEO_DT_NOT_FOUND", resourceCulture);
            }
        }
    }
}
