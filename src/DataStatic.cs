/// <summary>
/// Holds the game server's base address and the full address of each protocol route. Each route is
/// Server with the route name appended, computed once when the class is first used, so assigning
/// Server later leaves the route fields unchanged.
/// </summary>
public class DataStatic
{
    // Alamat server permainan: mesin ini (server pengganti di stubs/GameServer mendengarkan di sini)
    public static string Server = "http://127.0.0.1:8787/";

    public static string PesanPertama = Server + "PesanPertama";
    public static string CekPort = Server + "CekPort";
    public static string CekPesan = Server + "CekPesan";
    public static string CekDeposit = Server + "CekDeposit";
    public static string Pembukuan = Server + "Pembukuan";
    public static string Keluar = Server + "Keluar";
    public static string Logout = Server + "Logout";
    public static string Gantung = Server + "Gantung";
    public static string Step = Server + "Step";
    public static string Step2 = Server + "Step2";
    public static string AkhirBigSmall = Server + "AkhirBigSmall";
    public static string KirimData = Server + "KirimData";
}
