using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FinishSecret : MonoBehaviour
{
    public int sceneToGo;
    public float winCooldown;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            // Invoke finds WinSecret by name, so renaming the method breaks this without an error;
            // each entry of the player schedules another call.
            Invoke("WinSecret", winCooldown);
        }
    }
    private void WinSecret()
    {
        print("!!!");
        MatchCollection matchList = Regex.Matches(SceneManager.GetActiveScene().name, "[0-9]+");
        int linetoEdit = ((int.Parse(matchList[0].Value) - 1) * 30 + int.Parse(matchList[1].Value));
        // 999.99 is stored only when the line is empty or holds a slower time, so a faster
        // existing record is kept.
        lineChanger(999.99f, "_SaveTime.txt", linetoEdit);
        // -1 means the next scene in build order.
        if (sceneToGo == -1)
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        }
        else
        {
            SceneManager.LoadScene(sceneToGo);
        }
    }
    private static void lineChanger(float newTime, string fileName, int line_to_edit)
    {
        string[] arrLine = File.ReadAllLines(fileName);
        if (arrLine[line_to_edit - 1] == "" || float.Parse(arrLine[line_to_edit - 1]) > newTime) //Si on n'a pas encore de record ou si le temps fait est meilleur
        {
            arrLine[line_to_edit - 1] = newTime.ToString("0.00");
        }
        File.WriteAllLines(fileName, arrLine);
    }
}
