using System.IO;
using UnityEngine;

// A game started as the player starts it (scene.map, then typed commands), on its own save folder.
public abstract class PlayedGame : System.IDisposable
{
    private readonly string savePath = Path.Combine(Path.GetTempPath(), "program-test-" + System.Guid.NewGuid().ToString("N"));

    protected PlayedGame()
    {
        Application.persistentDataPath = savePath;
        Start();
    }

    public void Dispose()
    {
        Engine.Reset();
        if (Directory.Exists(savePath))
        {
            Directory.Delete(savePath, true);
        }
    }

    protected static void Start()
    {
        Engine.Reset();
        SceneMap.Register();
        Engine.LoadScene(SceneMap.Name);
        Player.Execute("wait 8");
    }

    protected static string Text(string path)
    {
        return Engine.FindByPath(path).GetComponent<TMPro.TMP_Text>().text;
    }
}
