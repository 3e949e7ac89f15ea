using UnityEngine.Purchasing.Security;
namespace UnityEngine.Purchasing.Security
{
public class AppleTangle
{
    /// <summary>
    /// Decoded from Base64 once, during type initialization, so a malformed string would throw when
    /// the class is first touched rather than inside Data.
    /// </summary>
    private static byte[] data = System.Convert.FromBase64String("CAMML4NNg/IIBAQAAAUGhwQEBVk1FAMGUAEPFg9EdXVpYCVMa2YrNLvxdp7r12EKznxKMd2nO/x9+m7NYooNsSXyzqkpJWp1szoENYmyRsoDBlAYCwETAREu1WxCkXMM+/FuiHwlZHZ2cGhgdiVkZmZgdXFka2ZgbGNsZmRxbGprJURwcW1qd2xxfDQwNzQxNTYzXxIINjA1NzU8NzQxNTYzXzVnNA41DAMGUAEDFgdQVjQWrqZ0l0JWUMSqKkS2/f7mdcjjpkkTNREDBlABBhYIRHV1aWAlV2pqcXpErZ381M9jmSFuFNWmvuEeL8YaxWY2cvI/AilT7t8KJAvfv3YcSrBxbGNsZmRxYCVnfCVka3wldWR3cQ1bNYcEFAMGUBglAYcEDTWHBAE1tDVd6V8BN4lttooY22B2+mJbYLkalN4bQlXuAOhbfIEo7jOnUklQ6TOcSSh9suiJntn2cp73c9dyNUrEAQMWB1BWNBY1FAMGUAEPFg9EdXUlRkQ1hwQnNQgDDC+DTYPyCAQEBIcEBQMML4NNg/JmYQAENYT3NS8DAAUGhwQKBTWHBA8HhwQEBeGUrAwjNSEDBlABDhYYRHV1aWAlRmB3cS+DTYPyCAQEAAAFNWc0DjUMAwZQdWlgJVdqanElRkQ1GxIINTM1MTdxbWp3bHF8NBM1EQMGUAEGFghEdWEwJhBOEFwYtpHy85mbylW/xF1VDS4DBAAAAgcEExttcXF1dj8qKnKQm38JoUKOXtETMjbOwQpIyxFs1DWHAb41hwampQYHBAcHBAc1CAMMOCNiJY82b/IIh8rb7qYq/FZvXmFAexpJblWTRIzBcWcOFYZEgjaPhCVqYyVxbWAlcW1gayVkdXVpbGZkK0Wj8kJIeg1bNRoDBlAYJgEdNRPcM3rEglDcopy8N0f+3dB0m3ukVwM1CgMGUBgWBAT6AQA1BgQE+jUYAul4PIaOViXWPcG0up9KD276LvkKmDj2LkwtH837y7C8C9xbGdPOOIp2hGXDHl4MKpe3/UFN9WU9mxDwKjWExgMNLgMEAAACBwc1hLMfhLZrYSVmamthbHFsamt2JWpjJXB2YLA/qPEKCwWXDrQkEytx0DkI3mcTcnIrZHV1aWArZmpoKmR1dWlgZmQagIaAHpw4QjL3rJ5FiynRtJUX3WlgJUxrZis0IzUhAwZQAQ4WGER1sh64lkchFy/CChizSJlbZs1OhRKFES7VbEKRcwz78W6IK0Wj8kJIeiHn7tSyddoKQOQiz/RofejisBISV2BpbGRrZmAlamslcW1sdiVmYHd1aWAlRmB3cWxjbGZkcWxqayVEcH81hwRzNQsDBlAYCgQE+gEBBgcEd2RmcWxmYCV2cWRxYGhga3F2KzUlZGthJWZgd3FsY2xmZHFsamsldcwcd/BYC9B6Wp73IAa/UIpIWAj0rdl7JzDPINDcCtNu0achJhTypKlM3XOaNhFgpHKRzCgHBgQFBKaHBFyiAAx5EkVTFBtx1rKOJj5CptBqjhyM2/xOafACric1B+0dO/1VDNZnaWAldnFka2Fkd2ElcWB3aHYlZCklZmB3cWxjbGZkcWAldWppbGZ8Va+P0N/h+dUMAjK1cHAk");
	private static int[] order = new int[] { 47,9,50,21,30,40,11,7,8,24,12,17,57,39,33,26,26,48,50,39,34,33,57,24,48,40,34,35,50,47,56,40,41,40,58,47,51,57,55,57,43,48,51,49,49,59,48,53,55,56,50,55,59,57,54,57,59,58,58,59,60 };
	private static int key = 5;

	public static readonly bool IsPopulated = true;

	public static byte[] Data() {
		if (IsPopulated == false)
			return null;
		return Obfuscator.DeObfuscate(AppleTangle.data, AppleTangle.order, AppleTangle.key);
	}
}
}
