/*
 * Declares an empty class in the CartAppCode namespace.
 */
using System.Net.Mail;
namespace CartAppCode
{
	public class EmptyPlaceholder
	{
		public EmptyPlaceholder()
		{
		}
	}


}
