/*
 * Declares FileMD5 in the FENRIREL namespace; the class has no members.
 */
using System.Security.Cryptography;

namespace FENRIREL
{
	class FileMD5
	{
	}
}
