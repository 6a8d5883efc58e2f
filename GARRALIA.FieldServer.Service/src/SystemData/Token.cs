/*
 * Token carries a random string tied to a user and an expiry, and TokenDB mirrors it with the
 * admin flag stored as a string.
 */
using System;
using System.Security.Cryptography;

namespace GARRALIA.FieldServer.Service.SystemData
{
	public class Token
	{
		public string Username { get; set; }
		public DateTime Expiration { get; set; }
		public bool IsWindowsAdminToken { get; set; }
		public string TokenString { get; set; }
		
		public Token() { }
		
		public Token(string username, int expirationMinutes, bool isWindowsAdminToken = false)
		{
			var bytes = new byte[32];
			using (var rng = RandomNumberGenerator.Create())
			{
				rng.GetBytes(bytes);
			}
			TokenString = Convert.ToBase64String(bytes);
			// 32 bytes encode to 44 Base64 characters ending in one '='. Escaping and then
			// removing '%' turns '+', '/' and '=' into 2B, 2F and 3D, so "a+b=" becomes "a2Bb3D".
			TokenString = Uri.EscapeDataString(TokenString).Replace("%", "");
			Username = username;
			// The expiry uses local time, not UTC.
			Expiration = DateTime.Now.AddMinutes(expirationMinutes);
			IsWindowsAdminToken = isWindowsAdminToken;
		}
	}
	public class TokenDB
	{
		public string Username { get; set; }
		public DateTime Expiration { get; set; }
		public string IsWindowsAdminToken { get; set; }
		public string TokenString { get; set; }

		public TokenDB()
		{
		}
	}
}
