/*
 * Produces a password hash string and validates a password against a stored hash.
 */
using System.Security;

namespace SelvaRa.Library.Security
{
	public interface IHashService
	{
		string HashPassword(SecureString password);
		bool ValidatePassword(SecureString password, string storedHash);
	}
}
