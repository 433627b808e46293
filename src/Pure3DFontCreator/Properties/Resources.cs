namespace DalnoZo.Radical.Pure3DFontCreator.Properties
{
	/// <summary>
	/// The program's resources (Resources.resx): the Unicode blocks list in the Blocks.txt format.
	/// </summary>
	internal class Resources
	{
		private static System.Resources.ResourceManager resourceMan;

		internal static System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
					resourceMan = new System.Resources.ResourceManager("DalnoZo.Radical.Pure3DFontCreator.Properties.Resources", typeof(Resources).Assembly);
				return resourceMan;
			}
		}

		internal static string Blocks
		{
			get { return ResourceManager.GetString("Blocks"); }
		}
	}
}
