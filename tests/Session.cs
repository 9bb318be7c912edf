using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The example's program, started in its own empty folder and driven with typed commands.</summary>
public class Session
{
	public readonly string Folder = Directory.CreateTempSubdirectory("game").FullName;
	StringWriter log;

	public Session() { Start(); }

	/// <summary>A new start of the program, keeping the prefs file.</summary>
	public void Start()
	{
		log = new StringWriter();
		Host.Boot(Folder, log);
	}

	public string Log { get { return log.ToString(); } }

	/// <summary>Runs the commands; returns what they printed.</summary>
	public string Do(string commands)
	{
		int from = log.GetStringBuilder().Length;
		foreach (string line in commands.Split('\n')) Host.Execute(line);
		return log.ToString().Substring(from);
	}

	public string Screen() { return Do("show"); }

	/// <summary>The input ends, which closes the game.</summary>
	public void Close() { Host.Run(new StringReader("")); }

	public void WaitUntil(Func<bool> condition, float seconds = 30)
	{
		for (float t = 0; t < seconds && !condition(); t += 0.02f) Host.Execute("wait 0.02");
		Assert.True(condition());
	}

	public static GameController Game { get { return GameController.Instance; } }
	public static PlayerController Player { get { return PlayerController.Instance; } }

	public void Play()
	{
		Do("tap Play");
		WaitUntil(() => Game.gameState == GameController.State.Running);
	}

	/// <summary>Plays as a person would: jumps before each gap or step up and barks at obstacles, until the condition holds.</summary>
	public void RunJumping(Func<bool> until, float seconds = 60, bool bark = true)
	{
		float held = -1;
		WaitUntil(() =>
		{
			if (until() || Game.gameState != GameController.State.Running) return true;
			if (held >= 0 && (held += 0.02f) > 0.5f) { Do("release 0.2 0.2"); held = -1; }
			Vector3 p = Player.transform.position;
			var ground = UnityEngine.Object.FindObjectsOfType<BoxCollider2D>().Where(b => b.gameObject.layer == 8).ToList();
			var under = ground.FirstOrDefault(b => b.transform.position.x <= p.x + 0.75f && b.transform.position.x + b.size.x >= p.x - 0.75f
				&& Math.Abs(b.transform.position.y - (p.y - 0.75f)) < 0.2f);
			var obstacle = UnityEngine.Object.FindObjectsOfType<ObstacleController>().FirstOrDefault(o => o.collider2D.enabled && o.transform.position.x > p.x && o.transform.position.x < p.x + 8 && Math.Abs(o.transform.position.y - p.y) < 1.5f);
			if (bark && obstacle != null) Do("touch 0.8 0.2\nrelease 0.8 0.2");
			if (held < 0 && under != null && Player.rigidbody2D.velocity.y == 0)
			{
				float edge = under.transform.position.x + under.size.x;
				var next = ground.Where(b => b.transform.position.x > edge - 0.01f).OrderBy(b => b.transform.position.x).FirstOrDefault();
				if (next != null && edge - p.x < 2 && (next.transform.position.y > under.transform.position.y + 0.1f || next.transform.position.x - edge > 1.4f))
				{
					Do("touch 0.2 0.2");
					held = 0;
				}
			}
			return false;
		}, seconds);
		Assert.True(until());
	}
}
