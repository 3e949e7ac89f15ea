using UnityEngine.Purchasing.Security;
namespace UnityEngine.Purchasing.Security
{
public class GooglePlayTangle
{
    private static byte[] data = System.Convert.FromBase64String("uUlhndLm+DFEgjuSBcp2mknp6j49g0r15LomOY2QZzgW8juT1Yzmui9qtK6lWW3vi5haD/H0NQMPpZxA27RMgSst4iHe6zrNjxJexSJEF/asLyEuHqwvJCysLy8uui5OJ2CNZz6aWiQYY18ViVSK66O8sLCA9E8UAJN+2cESJQzKgZLzlitGP1Age/EerC8MHiMoJwSoZqjZIy8vLysuLS69JT6/IK3FeMnuB1i7iFsEcFhT3vh99UYzJzih3OvJGk3K96la4N3kNz4NUHwYlcFUmiBuF423XS0gOpH8Qjl8eZTE3GOM/6Q+mWZ6UIlFo1b49pmfJtu9En7YLkiSfta7YFnaOTwq3nomqeaTKsxtatU0vshySVwaBd35Gwb3nywtLy4v");
	private static int[] order = new int[] { 4,8,10,13,8,9,12,8,11,9,12,12,13,13,14 };
	private static int key = 46;

	public static readonly bool IsPopulated = true;

	public static byte[] Data() {
		// IsPopulated is readonly and initialized true, so this branch never returns null here.
		if (IsPopulated == false)
			return null;
		return Obfuscator.DeObfuscate(GooglePlayTangle.data, GooglePlayTangle.order, GooglePlayTangle.key);
	}
}
}
