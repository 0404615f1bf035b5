using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds scene references to every menu and dialog so other scripts can reach them from one
/// component.
/// </summary>
public class uiManager : MonoBehaviour {
	// メニュー郡
	public GameObject menutitle;		// ハーデスタ メニュー画面
	public GameObject menudata;			// ハーデスタ 記録管理
	public GameObject menutown;			// ハーデスタ 街コマンド
	public GameObject menuvancatlot;	// ハーデスタ ガチャコマンド
	public GameObject menubuild;		// ハーデスタ 施設コマンド
	public GameObject menuchar;			// ハーデスタ キャラ管理
	public GameObject menujob;			// ハーデスタ 職業管理
	public GameObject menuitem;			// ハーデスタ アイテム管理
	public GameObject menuequip;		// ハーデスタ 装備管理
	public GameObject menuskill;		// ハーデスタ 育成管理
	public GameObject menudungeon;		// ハーデスタ 迷宮コマンド
	public GameObject menudungeoncheck;	// ハーデスタ 迷宮チェック
	public GameObject menubattle;		// ハーデスタ 戦闘メニュー
	public GameObject menuinfochar;		// ハーデスタ キャラ情報表示
	public GameObject menuinfoenemy;	// ハーデスタ 敵情報表示
	public GameObject menusortie;		// ハーデスタ 出撃管理
	public GameObject menucommand;		// ハーデスタ コマンド入力
	public GameObject menutarget;		// ハーデスタ ターゲット選択
	public GameObject menuquest;		// ハーデスタ クエスト画面
	public GameObject menusetting;		// ハーデスタ 設定画面
	public GameObject menukanjihiragana;// ハーデスタ ふりがな切り替え
	// ダイアログ系
	public GameObject dialogalert;			// ハーデスタ ダイアログ
	public GameObject dialognewgame;		// ハーデスタ 新規ゲーム編成
	public GameObject dialogequipcheck;		// ハーデスタ 装備はずしチェック
	public GameObject dialogsellcheck;		// ハーデスタ 売却チェック
	public GameObject dialogrepot;			// ハーデスタ ダイアログ(リポット)
	public GameObject dialoglevelup;		// ハーデスタ レベルアップダイアログ
	public GameObject dialogdungeonresult;	// ハーデスタ 迷宮リザルトキャラクター用ダイアログ
	public GameObject dialogdemolition;		// ハーデスタ ダイアログ(解体)
	public GameObject dialogretirecheck;	// ハーデスタ チーム外のキャラクター選択戦闘
	public GameObject dialogsortiecheck;	// ハーデスタ チーム外のキャラクター選択攻略
	public GameObject dialogbattleresult;	// ハーデスタ 戦闘結果
	public GameObject dialogretire;			// ハーデスタ 戦闘放棄確認
	public GameObject dialogdifficulty;		// ハーデスタ 難易度選択確認
	public GameObject tutorialmark;			// ハーデスタ チュートリアルマーク
	public GameObject tutorial;				// ハーデスタ チュートリアル本体
	public GameObject dialogfilter_w;		// ハーデスタ フィルター切り替えダイアログ(白)
	public GameObject dialogfilter_b;		// ハーデスタ フィルター切り替えダイアログ(黒)
	// チートメニュー
	public GameObject menucheatpass;	// ハーデスタ チート用呪文指定矩
	public GameObject menucheat;		// チートメニュー
	public GameObject menujsondata;		// ハーデスタ JSONデータ参照

	///////////////////////////
	private void Start () {
		// Both filter overlays are moved to the canvas origin and hidden at startup, so a position
		// set in the editor has no effect in play.
		dialogfilter_w.GetComponent<RectTransform>().anchoredPosition = new Vector3( 0 , 0 , 0 );
		dialogfilter_b.GetComponent<RectTransform>().anchoredPosition = new Vector3( 0 , 0 , 0 );
		dialogfilter_w.SetActive( false );
		dialogfilter_b.SetActive( false );
	}
	
	// Update is called once per frame
	private void Update () {

	}
}
