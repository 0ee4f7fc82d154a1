/*
 * Renders a toolstrip in the professional style, drawing its border only if drawBorder was true at
 * construction.
 */
using System.Windows.Forms;

namespace TalreRix.GuiTool.Wizards.ScheduleRestore.Views
{
	public class ToolStripRendererEx : ToolStripProfessionalRenderer
	{
		public readonly bool DrawBorder;
		public ToolStripRendererEx(bool drawBorder)
		{
			DrawBorder = drawBorder;
		}

		protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
		{
			if(DrawBorder)
			{
                base.OnRenderToolStripBorder(e);
			}
		}
    }
}
