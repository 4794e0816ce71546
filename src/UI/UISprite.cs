/*
 * A UIContainer that adds nothing; other elements here derive from it.
 */
namespace UI
{
	public class UISprite : UIContainer
	{
		public UISprite ()
		{
			
		}
	}
}
