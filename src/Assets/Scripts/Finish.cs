/*
 * Ends a level when the Player enters this trigger. It freezes the listed bodies and shows the end
 * menu with the time from TimerUI. It tints that time by three target files and keeps it in
 * _SaveTime.txt if it beats the stored record. Start derives the save line from the scene name.
 * After a win, Update lets Jump go on and Run retry, while Cancel returns to the world's scene at
 * any time.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class Finish : MonoBehaviour
{
    [SerializeField] public GameObject overlayLevel;

    [SerializeField] TextMeshProUGUI timeText;
    [SerializeField] Image timeBG;
    [SerializeField] public GameObject endMenu;
    public List<Rigidbody2D> RBList = new List<Rigidbody2D>();
    public int sceneToGo;
    public TimerUI TUI;
    float eT;
    int world;
    int lineToEdit;
    bool _didYouWin;
    string[] ttbLine;
    string[] ttbeLine;
    string[] ttbuLine;

    // Start is called before the first frame update
    void Start()
    {
        MatchCollection matchList = Regex.Matches(SceneManager.GetActiveScene().name, "[0-9]+");
        lineToEdit = ((int.Parse(matchList[0].Value) - 1) * 30 + int.Parse(matchList[1].Value));
        world = int.Parse(matchList[0].Value);
        _didYouWin = false;
    }
    // Update is called once per frame
    void Update()
    {
        // Cancel loads the scene whose build index equals the world number.
        if (Input.GetKeyUp(KeyCode.Escape) || Input.GetButtonUp("Cancel")) { SceneManager.LoadScene(world); }
        // Next-level and retry input is accepted only after Win has set this flag.
        if (_didYouWin == true)
        {
            if (Input.GetKeyDown(KeyCode.Space) || Input.GetButtonDown("Jump"))
            { LoadNextLevel(); }
            if (Input.GetKeyDown(KeyCode.Return) || Input.GetButtonDown("Run")) //Touche entrée enfoncée
            { ReloadLevel(); } //On recharge le niveau
        }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            Win();
        }
    }
    private void Win()
    {
        print("Gagné !");
        _didYouWin = true;
        for (int i = 0; i < RBList.Count; i++)
        {
            RBList[i].constraints = RigidbodyConstraints2D.FreezeAll;
        }
        endMenu.SetActive(true);
        eT = TUI.elapsedTime;
        print(eT);
        timeText.text = eT.ToString("0.00");
        // evaluateTime only colours the display; lineChanger then decides separately whether the
        // time becomes the saved record.
        evaluateTime(eT);
        lineChanger(eT, "_SaveTime.txt", lineToEdit);
        overlayLevel.SetActive(false);
    }
    private void evaluateTime(float eT)
    {
        string fileName = "_TimeToBeat.txt";
        string fileNameExpert = "_TimeToBeatExpert.txt";
        string fileNameUltimate = "_TimeToBeatUltimate.txt";
        ttbLine = File.ReadAllLines(fileName);
        ttbeLine = File.ReadAllLines(fileNameExpert);
        ttbuLine = File.ReadAllLines(fileNameUltimate);
        string ttbLevel = ttbLine[lineToEdit - 1]; //On initialise le texte comme étant le temps à battre pour ce niveau
        string ttbExpL = ttbeLine[lineToEdit - 1];
        string ttbUltL = ttbuLine[lineToEdit - 1];
        // Lower times are better. Missing the normal target gives green, missing the expert one
        // dark red, and missing or lacking an ultimate target grey-blue; meeting all three gives
        // gold. Example: targets 30, 20 and 15 with a time of 18 give grey-blue.
        if (eT > float.Parse(ttbLevel))
        {
            timeBG.GetComponent<Image>().color = new Color(0f, 0.7f, 0f, 1f);
        }
        else if (eT > float.Parse(ttbExpL))
        {
            timeBG.GetComponent<Image>().color = new Color(0.4f, 0f, 0f, 1f);
        }
        else if (ttbUltL == "" || eT > float.Parse(ttbUltL))
            {
            timeBG.GetComponent<Image>().color = new Color(0.6f, 0.6f, 0.7f, 1f);
        }
        else
        {
            timeBG.GetComponent<Image>().color = new Color(0.9f, 0.8f, 0f, 1f);
        }
    }
    private static void lineChanger(float newTime, string fileName, int line_to_edit)
    {
        string[] arrLine = File.ReadAllLines(fileName);
        // An empty line counts as no record; the file is rewritten even when the old record is
        // kept.
        if (arrLine[line_to_edit - 1] == "" || float.Parse(arrLine[line_to_edit - 1]) > newTime) //Si on n'a pas encore de record ou si le temps fait est meilleur
        {
            arrLine[line_to_edit - 1] = newTime.ToString("0.00");
        }
        File.WriteAllLines(fileName, arrLine);
    }
    private void LoadNextLevel()
    {
        // A sceneToGo of -1 means the next scene in build order.
        if (sceneToGo == -1)
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        }
        else
        {
            SceneManager.LoadScene(sceneToGo);
        }
    }
    private void ReloadLevel()
    { SceneManager.LoadScene(SceneManager.GetActiveScene().name); }
}
