using System.Net.Mail;
namespace CartMixCode
{
	public class EmptyPlaceholder
	{
		public EmptyPlaceholder()
		{
		}
	}


}
