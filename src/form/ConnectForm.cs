using kairo.unity.ui;
using main;

namespace form
{
	// 通信中の表示
	public class ConnectForm
	{
		public static void DrawConnect(Graphics g)
		{
			surface.GameView view = surface.GameView.GetInstance();
			int w = view.GetGameWidth();
			int h = view.GetGameHeight();
			g.SetRenderMode(1, 128, 127);
			g.SetColor(AppData.COLOR_BLACK);
			g.FillRect(0, 0, w, h);
			g.SetRenderMode(0, 255, 0);
			g.DrawStringBold(MyFormBase.LT("通信中"), w / 2, h / 2 - 6, AppData.COLOR_BLACK, 2);
		}
	}
}
