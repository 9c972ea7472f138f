using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class ScratchJobsD : GameTest
{
	readonly ITestOutputHelper output;
	public ScratchJobsD(ITestOutputHelper o) { output = o; }
	[Fact]
	public void Explore()
	{
		var errs = new System.Collections.Generic.List<string>();
		UnityEngine.Engine.OnException = e => errs.Add(e.ToString().Split('\n').Take(6).Aggregate((a,b)=>a+"\n"+b));
		StartAtTop();
		int from = Server.Log.Count;
		errs.Clear();
		GameStateManager.GotoSceneFromMenuBar(GameScene.Training);
		FrameRunner.RunFrames(60);
		Tap("Training/OnButtonClickCommonSelfTraining");
		FrameRunner.RunFrames(60);
		errs.Clear();
		Tap("SelfTraining/OnClickSelectShoot");
		FrameRunner.RunFrames(5);
		System.IO.File.WriteAllText("/tmp/jobsD/dump0.txt", Program.Dump()); Tap("SelfTraining/buttonSelect");
		FrameRunner.RunFrames(5);
		Tap("SelfTraining/OnClickConfirmTraining");
		FrameRunner.RunFrames(30);
		output.WriteLine(Application.loadedLevelName);
		foreach (var e in errs.Distinct()) output.WriteLine(e); errs.Clear();
		System.IO.File.WriteAllText("/tmp/jobsD/dump1.txt", Program.Dump());
		int n = 0; for (; n < 8000 && Application.loadedLevelName == "ShootingMiniGame"; n++) FrameRunner.Step();
		FrameRunner.RunFrames(30);
		output.WriteLine("frames " + n + " " + Application.loadedLevelName);
		foreach (var e in errs.Distinct()) output.WriteLine(e);
		output.WriteLine(string.Join(",", Apis(from)));
		System.IO.File.WriteAllText("/tmp/jobsD/dump.txt", Program.Dump() + string.Join("\n", Server.Log.Skip(from)));
	}
}
