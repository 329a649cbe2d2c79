/*
 * Checks the alfabeto scene's output against the game's texts. Texts joins, for each of five
 * languages, the main language file and then notes 1 to 12, and that order fixes the expected
 * alphabet. The first test expects each character once, in first-seen order. The second runs the
 * tool on a copy of the resources with one note missing and expects an error and no output file.
 */
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

public class ToolTests
{
	static string Texts(string root)
	{
		// The reading order is part of the expected result, because the alphabet keeps characters
		// in the order they are first seen; a missing file makes File.ReadAllText throw.
		StringBuilder all = new StringBuilder();
		foreach (string lang in new[] { "es", "en", "fr", "it", "de" }) {
			all.Append(File.ReadAllText(Path.Combine(root, "language_" + lang + ".txt")));
			for (int n = 1; n <= 12; n++) all.Append(File.ReadAllText(Path.Combine(root, "notes", "note" + n + "_" + lang + ".txt")));
		}
		return all.ToString();
	}

	[Fact]
	public void TheAlphabetToolWritesEachCharacterOfTheTextsOnceInFirstSeenOrder()
	{
		using (Play p = new Play()) {
			p.Do("load alfabeto", "wait 0.1");
			string written = File.ReadAllText(Path.Combine(p.save, "alfabeto.txt"));
			StringBuilder want = new StringBuilder();
			// A linear scan keeps each character's first occurrence, so "abca" gives "abc".
			foreach (char c in Texts(Engine.ResourcesRoot)) if (want.ToString().IndexOf(c) < 0) want.Append(c);
			Assert.Equal(want.ToString(), written);
			Assert.Contains('é', written);
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void AMissingTextStopsTheToolWithTheErrorItsCommentNames()
	{
		string root = Engine.ResourcesRoot;
		// A fresh temporary folder gets every .txt under the resources, keeping relative paths,
		// except note7_fr.txt.
		string copy = Path.Combine(Path.GetTempPath(), "res-" + System.Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(copy, "notes"));
		foreach (string f in Directory.GetFiles(root, "*.txt", SearchOption.AllDirectories))
			if (!f.EndsWith("note7_fr.txt")) {
				string to = Path.Combine(copy, Path.GetRelativePath(root, f));
				Directory.CreateDirectory(Path.GetDirectoryName(to));
				File.Copy(f, to);
			}
		try {
			using (Play p = new Play()) {
				Engine.ResourcesRoot = copy;
				p.Do("load alfabeto", "wait 0.1");
				// The tool is expected to log a NullReferenceException and write no alfabeto.txt.
				Assert.Contains(Engine.Errors, e => e.Contains("NullReferenceException"));
				Assert.False(File.Exists(Path.Combine(p.save, "alfabeto.txt")));
			}
		} finally {
			// The resources root is restored and the copy deleted even when an assert fails.
			Engine.ResourcesRoot = root;
			Directory.Delete(copy, true);
		}
	}
}
