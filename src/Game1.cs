/*
 * Starts the Android app and drives the game loop. Activity1 creates Game1, reads the Android View
 * from the game's service container and gives it, with the ad IDs, to the ad manager before
 * starting the loop. Game1 builds the MCFGame when it is constructed and passes each Update and
 * Draw tick to it. It saves game data through MCFGame.getInstance() when the app is deactivated or
 * exits.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

using System.Diagnostics;

using System.Diagnostics.CodeAnalysis;




using System.Reflection;
using System.Resources;
using JaltaBex;
using Android.App;
using JaltaBex.Platform;

namespace MyChickenFarm
{
	/// <summary>
	/// Runs as the single-instance landscape launcher activity. Because orientation, keyboard and
	/// screen-size changes are listed, Android does not recreate the activity when they happen, so
	/// the running game survives them.
	/// </summary>
	[Activity (Label = "MyChickenFarm", MainLauncher = true, Icon = "@drawable/icon", Theme = "@android:style/Theme.NoTitleBar.Fullscreen", LaunchMode=Android.Content.PM.LaunchMode.SingleInstance, ConfigurationChanges=Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.ScreenSize, ScreenOrientation=Android.Content.PM.ScreenOrientation.Landscape, AlwaysRetainTaskState=true)]
	public class Activity1 : Microsoft.Xna.Framework.AndroidGameActivity
	{
		protected override void OnCreate (Android.OS.Bundle bundle)
		{
			base.OnCreate (bundle);	
			Game1 g1=new Game1();
			// Game1 has to be constructed first, because the view is read from its service
			// container.
			Android.Views.View view= (Android.Views.View)g1.Services.GetService(typeof(Android.Views.View));
			string appId="ADMOB_APP_ID_PLACEHOLDER"; 
			string bigBannerId="ADMOB_BIG_BANNER_ID_PLACEHOLDER";
			string smallBannerId="ADMOB_SMALL_BANNER_ID_PLACEHOLDER"; 
			string interstialId="ADMOB_INTERSTITIAL_ID_PLACEHOLDER";			
			JaltaBexAdManager.getInstance().initAdmobAd(view, appId, bigBannerId, smallBannerId,interstialId);
			// Run comes last so that ad setup is finished before the loop starts.
			g1.Run ();
		}
	}

	public class Game1 : Microsoft.Xna.Framework.Game
	{
		public Game1()
		{
			// Passes two fixed sizes and three true flags to MCFGame; the frame rate is set to 60
			// only after it is built.
			theGame=new MCFGame(this, new JaltaBexSize(1024, 768), new JaltaBexSize(800, 600), true, true, true);
			theGame.frameRate=60;

			// Writes every embedded resource name to the console, which is useful when checking
			// what was packaged.
			foreach(string str in this.GetType().Assembly.GetManifestResourceNames()) {
				Console.WriteLine("Resource:" + str);
			}
		}

		protected override void Initialize()
		{
			base.Initialize();
		}

		private JaltaBex.MCFGame theGame;

		/// <summary>
		/// Writes every pixel of "spread_left" to the console as packed colour values in the form
		/// "{v,v,...,}", with a comma after each one; a 2x2 texture prints four values.
		/// </summary>
		private void testImageColorTrace() {
			Texture2D spreadLeft=JaltaBexGame.getResource("spread_left");
			int size=spreadLeft.Height*spreadLeft.Width;
			Color[] colorArr=new Color[size];
			spreadLeft.GetData<Color>(colorArr);
			string str="{";

			for(int i=0; i<size; i++) {
				str+=colorArr[i].PackedValue+",";
			}
			str+="}";
			Console.WriteLine("spread_left colorArr:"+str);
		}

		protected override void LoadContent()
		{
		}

		protected override void UnloadContent()
		{
		}

		protected override void Update(GameTime gameTime)
		{
			theGame.updateAction(gameTime);
			base.Update(gameTime);
		}

		protected override void Draw(GameTime gameTime)
		{
			theGame.updateDraw(gameTime);
			base.Draw(gameTime);
		}

		/// <summary>
		/// Saves before calling the base handler, so data is stored whenever the app loses focus
		/// and not only on exit.
		/// </summary>
		protected override void OnDeactivated(object sender,EventArgs args){
			MCFGame.getInstance().saveGameData();
			base.OnDeactivated(sender, args);
		}

		protected override void OnExiting(Object sender,EventArgs args)
		{
			MCFGame.getInstance().saveGameData();
			base.OnExiting(sender, args);
		}

	}
}
