/*
 * Chooses Indonesian or Malay text for the game's UI from the device's default Java locale, which
 * Start reads once into langStr. Transform swaps the menu and invite sprites to pre-made
 * Indonesian textures. getDialog maps fixed English dialog strings to Indonesian or Malay
 * translations and returns the English text when no language or entry matches. Both methods read
 * langStr, so they give English results until Start has run.
 */
using UnityEngine;

public class Linguistic : MonoBehaviour 
{
	/// <summary>
	/// Transform replaces these sprites' textures on an Indonesian device, so each must be assigned
	/// in the Inspector when that language is active.
	/// </summary>
	public OTSprite autoMatch;
	public OTSprite withFriends;
	public OTSprite trainingMode;
	public OTSprite match;
	public OTSprite mainMenu;
	public OTSprite startGame;

	public OTSprite inviteRed;
	public OTSprite inviteBlue;
	public OTSprite inviteGreen;
	public OTSprite inviteOrange;

	/// <summary>
	/// Holds the three-letter language code returned by Java's Locale, for example "ind" for
	/// Indonesian. It stays empty outside Android or when the Java call throws, and then Transform
	/// and getDialog both fall through to English.
	/// </summary>
	public string langStr = string.Empty;

	// Use this for initialization
	void Start () 
	{
		// The calls go through Unity's Android Java bridge, so they throw outside an Android
		// player. The empty catch keeps Start from failing and leaves langStr empty.
		try
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass("java.util.Locale");
			AndroidJavaObject localeObject = androidJavaClass.CallStatic<AndroidJavaObject>("getDefault");
			// getISO3Language returns a three-letter ISO 639-2 code, which is why the checks below
			// test "ind", "may" and "msa" rather than two-letter codes.
			langStr = localeObject.Call<string>("getISO3Language");
		}
		catch(System.Exception)
		{
		}	
	}

	/// <summary>
	/// Reads langStr, so it only localizes when it is called after Start has run.
	/// </summary>
	public void Transform()
	{
		// Contains is used rather than equality, so any code that holds "ind" matches. Only
		// Indonesian has localized textures; Malay devices keep the default images.
		if(langStr.Contains("ind"))
		{
			// Each asset under a Resources "Language" folder replaces one sprite's texture. A
			// missing asset makes Resources.Load return null, so that sprite gets a null texture.
			autoMatch.texture = Resources.Load("Language/automatch") as Texture;
			withFriends.texture = Resources.Load("Language/withfriends") as Texture;
			trainingMode.texture = Resources.Load("Language/training") as Texture;
			match.texture = Resources.Load("Language/match") as Texture;
			mainMenu.texture = Resources.Load("Language/mainmenu") as Texture;
			startGame.texture = Resources.Load("Language/startgame") as Texture;

			inviteRed.texture = Resources.Load("Language/invitered") as Texture;
			inviteBlue.texture = Resources.Load("Language/inviteblue") as Texture;
			inviteGreen.texture = Resources.Load("Language/invitegreen") as Texture;
			inviteOrange.texture = Resources.Load("Language/inviteorange") as Texture;
		}

		// This runs for every language, so calling Transform always hides the parent object of the
		// red invite sprite.
		inviteRed.transform.parent.gameObject.SetActive(false);
	}

	/// <summary>
	/// Matching is exact and case sensitive against the English text, including embedded "\r\n"
	/// line breaks, so callers must pass the English string verbatim. For example, "Quit training
	/// mode?" on an "ind" device returns "Keluar dari mode pelatihan?", while "quit training mode?"
	/// comes back unchanged.
	/// </summary>
	public string getDialog(string message)
	{
		//INDONESIAN
		if(langStr.Contains("ind"))
		{
			// An empty buffer means no translation was found. None of the translations is empty,
			// so the check after the table can tell a miss from a hit.
			string message_buffer = string.Empty;

			// Some entries are fragments shown on separate lines, such as "Invite your friends now
			// to get" and "FREE chips". Their translations re-split the sentence so that the two
			// pieces still read in order: "Undang teman Anda skrg utk " followed by "mendapatkan
			// chips GRATIS".
			if(message == "You are playing offline. Only the Training Mode is available. Play online?")
				message_buffer = "Anda sedang bermain offline. Hanya Mode Pelatihan tersedia. Bermain online?";
			else if(message == "Welcoming you to the game")
				message_buffer = "Menyambut Anda ke permainan";
			else if(message == "Login unsuccessful. Please check your internet connection. Retry?")
				message_buffer = "Gagal masuk, mohon cek koneksi internet. Ulangi kembali?";
			else if(message == "Searching for players")
				message_buffer = "Mencari pemain";
			else if(message == "You must play with Facebook account to start this mode.")
				message_buffer = "Silahkan masuk melalui akun Facebook untuk memulai mode ini.";
			else if(message == "Network connection has been lost. Make sure the internet is available.")
				message_buffer = "Koneksi jaringan telah hilang. Pastikan internet tersedia.";
			else if(message == "Server will be back in a moment.")
				message_buffer = "Server akan kembali Sebentar lagi.";
			else if(message == "You are low on money to play.")
				message_buffer = "Anda kekurangan uang untuk bermain.";
			else if(message == "Some players are still in the match.")
				message_buffer = "Beberapa pemain masih dalam Permainan.";
			else if(message == "At least 2 players are required to start a game.")
				message_buffer = "Diharuskan setidaknya 2 pemain untuk memulai permainan.";
			else if(message == "Searching for new room...")
				message_buffer = "Mencari ruang baru...";
			else if(message == "Game was closed by the player.")
				message_buffer = "Game ini ditutup oleh pemain.";
			else if(message == "All players have quit the game.")
				message_buffer = "Semua pemain telah keluar dari permainan.";
			else if(message == "The host has closed the game.")
				message_buffer = "Tuan rumah telah menutup permainan.";
			else if(message == "Waiting player(s) to come back")
				message_buffer = "Menunggu pemain untuk kembali";
			else if(message == "You were disconnected due to inactivity.")
				message_buffer = "Anda terputus karena tidak aktif.";
			else if(message == "Quit to the main menu?")
				message_buffer = "Keluar ke menu utama?";
			else if(message == "Quit training mode?")
				message_buffer = "Keluar dari mode pelatihan?";
			else if(message == "Quit the current game? (You will lose 250 chips.)")
				message_buffer = "Keluar dari permainan saat ini? (Anda akan kehilangan 250 chip.)";
			else if(message == "Do you want to exit the game?")
				message_buffer = "Apakah Anda ingin keluar dari permainan?";
			else if(message == "Unable to connect to the internet. Please try again later.")
				message_buffer = "Tidak dapat terhubung ke internet. Silakan coba lagi nanti.";
			else if(message == "Please make sure you are connecting to the network.")
				message_buffer = "Pastikan Anda terhubung ke jaringan.";
			else if(message == "You have completed\r\nthe training.")
				message_buffer = "Anda telah\r\nmenyelesaikan pelatihan.";
			else if(message == "Better luck next time.")
				message_buffer = "Semoga lain kali\r\nlebih beruntung.";
			else if(message == "You've earned")
				message_buffer = "Anda telah menerima";
			else if(message == "You've lost")
				message_buffer = "Anda telah kehilangan";
			else if(message == "Waiting for other players.")
				message_buffer = "Menunggu pemain lain.";
			else if(message == "invites you to play a game. Join the game?")
				message_buffer = "mengundang Anda untuk bermain game. Bergabung ke permainan?";
			else if(message == "Update available")
				message_buffer = "Pembaruan Tersedia";
			else if(message == "Invite your friends now to get")
				message_buffer = "Undang teman Anda skrg utk ";
			else if(message == "FREE chips")
				message_buffer = "mendapatkan chips GRATIS";
			else if(message == "Share news to social media &")
				message_buffer = "Bagikan ke media sosial &";
			else if(message == "get FREE chips!")
				message_buffer = "mendptkan chip GRATIS!";
			
			// On a miss the English message is returned, so any text missing from the table still
			// shows, untranslated.
			if(message_buffer == string.Empty)
				return message;
			else
				return message_buffer;
		}

		//MALAY
		if(langStr.Contains("may") || langStr.Contains("msa"))
		{
			// "may" and "msa" are both ISO 639-2 codes for Malay. This table has no entries for
			// the login-failure message or the Facebook-account message, so on Malay devices those
			// return in English.
			string message_buffer = string.Empty;
			if(message == "You are playing offline. Only the Training Mode is available. Play online?")
				message_buffer = "Anda bermain diluar talian. Hanya Mod Latihan boleh didapati. Main sekarang?";
			else if(message == "Welcoming you to the game")
				message_buffer = "Selamat datang ke permainan";
			else if(message == "Searching for players")
				message_buffer = "Serdang mencari pemain";
			else if(message == "Network connection has been lost. Make sure the internet is available.")
				message_buffer = "Sambungan rangkaian telah hilang. Pastikan internet boleh didapati.";
			else if(message == "Server will be back in a moment.")
				message_buffer = "Server akan sedia kembali dalam seketika.";
			else if(message == "You are low on money to play.")
				message_buffer = "Wang anda kurang untuk bermain.";
			else if(message == "Some players are still in the match.")
				message_buffer = "Pemain lain masih dalam perlawanan itu.";
			else if(message == "At least 2 players are required to start a game.")
				message_buffer = "Sekurang-kurangnya 2 pemain diperlukan untuk memulakan permainan.";
			else if(message == "Searching for new room...")
				message_buffer = "Mencari bilik baru...";
			else if(message == "Game was closed by the player.")
				message_buffer = "Permainan telah dihentikan oleh pemain.";
			else if(message == "All players have quit the game.")
				message_buffer = "Semua pemain telah menamatkan permainan.";
			else if(message == "The host has closed the game.")
				message_buffer = "Hos telah menghentikan permainan.";
			else if(message == "Waiting player(s) to come back")
				message_buffer = "Menunggu pemain untuk kembali";
			else if(message == "You were disconnected due to inactivity.")
				message_buffer = "Anda telah terputus talian kerana tidak aktif.";
			else if(message == "Quit to the main menu?")
				message_buffer = "Berhenti untuk menu utama?";
			else if(message == "Quit training mode?")
				message_buffer = "Berhenti Mod Latihan?";
			else if(message == "Quit the current game? (You will lose 250 chips.)")
				message_buffer = "Berhenti permainan semasa? (Anda akan kehilangan 250 cip.)";
			else if(message == "Do you want to exit the game?")
				message_buffer = "Anda mahu keluar daripada permainan?";
			else if(message == "Unable to connect to the internet. Please try again later.")
				message_buffer = "Tidak dapat menyambung ke internet. Sila cuba sebentar lagi.";
			else if(message == "Please make sure you are connecting to the network.")
				message_buffer = "Sila pastikan anda mempunyai rangkaian.";
			else if(message == "You have completed\r\nthe training.")
				message_buffer = "Anda telah\r\nmenamatkan latihan.";
			else if(message == "Better luck next time.")
				message_buffer = "Nasib yang lebih baik\r\npada masa akan datang.";
			else if(message == "You've earned")
				message_buffer = "Anda telah dapat";
			else if(message == "You've lost")
				message_buffer = "Anda telah hilang";
			else if(message == "Waiting for other players.")
				message_buffer = "Menunggu pemain yang lain";
			else if(message == "invites you to play a game. Join the game?")
				message_buffer = "menjemput anda untuk bermain permainan. Sertai permainan?";
			else if(message == "Update available")
				message_buffer = "Kemaskini tersedia";
			else if(message == "Invite your friends now to get")
				message_buffer = "Jemput rakan-rakan anda skrg";
			else if(message == "FREE chips")
				message_buffer = "utk mendptkan cip PERCUMA";
			else if(message == "Share news to social media &")
				message_buffer = "Berkongsi berita kpd media sosial";
			else if(message == "get FREE chips!")
				message_buffer = "& mendptkan cip PERCUMA!";

			if(message_buffer == string.Empty)
				return message;
			else
				return message_buffer;
		}

		// Any other language, including an empty langStr, gets the message back unchanged.
		return message;

	}
}
