namespace Ardio.Windows
{
	partial class CustomTextField
	{
		void ReleaseDesignerOutlets()
		{
		}
	}
}
