/*
 * Builds one world's level-select screen from five text files. Start tints each level button by
 * which target times its saved best meets, counts finished levels and sums a score. It then fills
 * the world header and writes unlocked, count and score back into this world's block of
 * _SaveTime.txt for the world-select screen. Update, whenever the selected button changes, shows
 * that level's name, best and target times, and a tier colour and sprite. Level data sits at index
 * (worldID-1)*30 + level-1 in the save and target files, and at (worldID-1)*25 + level-1 in the
 * names file.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LevelSelect : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI titleText;
    [SerializeField] TextMeshProUGUI levelCompletedText;
    [SerializeField] TextMeshProUGUI scoreText;
    [SerializeField] Image bgLevel;
    [SerializeField] TextMeshProUGUI nameLevel;
    [SerializeField] TextMeshProUGUI pbLevel;
    [SerializeField] TextMeshProUGUI ttbLevel;
    [SerializeField] TextMeshProUGUI ttbeLevel;
    [SerializeField] Image ttbuBG;
    [SerializeField] TextMeshProUGUI ttbuLevel;
    /// <summary>
    /// Index i is level i+1; Update also expects each selected object's name to be its level
    /// number.
    /// </summary>
    public List<GameObject> buttonList = new List<GameObject>();
    /// <summary>
    /// Five sprites used by Update, from no record at 0 to gold at 4.
    /// </summary>
    public List<Sprite> spriteList = new List<Sprite>();
    /// <summary>
    /// 1-based; selects the 30-line block in each data file.
    /// </summary>
    public int worldID;
    public int levelsToClear;
    public int scoreLimit_1;
    public int scoreLimit_2;
    public int scoreLimit_3;
    int _levelActive;
    string[] levelLine;
    string[] pbLine;
    string[] ttbLine;
    string[] ttbeLine;
    string[] ttbuLine;

    // Start is called before the first frame update
    void Start()
    {
        _levelActive = 0;
        string fileNameLevels = "_LevelNames.txt";
        string fileName = "_SaveTime.txt"; //Livret de records des temps
        string fileNameTTB = "_TimeToBeat.txt";
        string fileNameExpert = "_TimeToBeatExpert.txt";
        string fileNameUltimate = "_TimeToBeatUltimate.txt";
        levelLine = File.ReadAllLines(fileNameLevels); //On initialise le texte comme étant le livret de levels
        pbLine = File.ReadAllLines(fileName); //On initialise le texte comme étant le livret de records
        ttbLine = File.ReadAllLines(fileNameTTB); //On initialise le texte comme étant les temps à battre
        ttbeLine = File.ReadAllLines(fileNameExpert);
        ttbuLine = File.ReadAllLines(fileNameUltimate); //Dernier fichier

        //Couleurs des boutons des niveaux
        int compteur = 0;
        // compteur counts levels with a saved time; score adds points per level as traced below.
        int score = 0;
        for (int i = 0; i < buttonList.Count; i++)
        {
            // Index (worldID-1)*30+i is level i+1, so world 2's first button reads index 30.
            string correspondancePB = pbLine[((worldID - 1) * 30) + i];
            string correspondanceTTB = ttbLine[((worldID - 1) * 30) + i];
            string correspondanceTTBExp = ttbeLine[((worldID - 1) * 30) + i];
            string correspondanceTTBUlt = ttbuLine[((worldID - 1) * 30) + i];
            if (correspondanceTTB == "") //S'il n'y a pas de temps à battre : c'est un niveau caché
            {
                // Hidden levels are neither counted nor scored.
                buttonList[i].GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
            }
            else
            {
                if (correspondancePB == "") //S'il n'y a pas de temps batit jusqu'à présent : le niveau est nouveau
                {
                    // New levels are not counted either.
                    buttonList[i].GetComponent<Image>().color = new Color(1f, 0.9f, 1f, 1f);
                }
                else
                {
                    // Points stack: missing the normal target gives 1, meeting it gives 2, meeting
                    // expert adds 3 and meeting ultimate adds 5. Example: a best of 14 against 20,
                    // 16 and 15 scores 10 and ends gold, the colour of the last tier met.
                    compteur += 1;
                    if (float.Parse(correspondancePB) > float.Parse(correspondanceTTB)) //Temps à battre foiré : couleur verte
                    {
                        buttonList[i].GetComponent<Image>().color = new Color(0f, 0.7f, 0f, 1f);
                        score += 1;
                    }
                    else
                    {
                        if (float.Parse(correspondancePB) <= float.Parse(correspondanceTTB)) //Temps à battre complété
                        {
                            buttonList[i].GetComponent<Image>().color = new Color(0.4f, 0f, 0f, 1f);
                            score += 2;
                        }
                        if (float.Parse(correspondancePB) <= float.Parse(correspondanceTTBExp)) //Temps à battre complété
                        {
                            buttonList[i].GetComponent<Image>().color = new Color(0.6f, 0.6f, 0.7f, 1f);
                            score += 3;
                        }
                        // An empty ultimate target means the level has none, so it is skipped
                        // rather than parsed.
                        if (correspondanceTTBUlt != "")
                        {
                            if (float.Parse(correspondancePB) <= float.Parse(correspondanceTTBUlt))
                            {
                                buttonList[i].GetComponent<Image>().color = new Color(0.9f, 0.8f, 0f, 1f); //Temps à battre complété : QUINTUPLE COURONNE
                                score += 5;
                            }
                        }
                    }
                }
            }
        }
        // World titles follow the level names, so world 1 reads index 575.
        titleText.text = levelLine[574 + worldID];
        // Below levelsToClear the score is shown against scoreLimit_1. Otherwise it is shown
        // against the first limit not yet reached, with scoreLimit_3 once scoreLimit_2 is passed.
        if (compteur < levelsToClear)
        {
            levelCompletedText.text = "Levels : " + compteur.ToString("0") + "/" + levelsToClear.ToString("0");
            scoreText.text = "Score : " + score.ToString("0") + "/" + scoreLimit_1.ToString("0");
        }
        else
        {
            levelCompletedText.text = "Levels : " + compteur.ToString("0") + "/25"; //25 niveaux non-DLC
            if (score < scoreLimit_1)
            {
                scoreText.text = "Score : " + score.ToString("0") + "/" + scoreLimit_1.ToString("0");
            }
            else if (score < scoreLimit_2)
            {
                scoreText.text = "Score : " + score.ToString("0") + "/" + scoreLimit_2.ToString("0");
            }
            else
            {
                scoreText.text = "Score : " + score.ToString("0") + "/" + scoreLimit_3.ToString("0");
            }
        }
        // Opening a world always marks it unlocked; CircleColor reads these three values back as
        // 0-based indices 25 to 27.
        lineChanger(1, fileName, ((worldID - 1) * 30) + 26); //Niveau 26 = Monde débloqué ou non, 1 OU 0
        lineChanger(compteur, fileName, ((worldID - 1) * 30) + 27); //Niveau 27 = Nombre de niveaux remplis
        lineChanger(score, fileName, ((worldID - 1) * 30) + 28); //Niveau 28 = Score
    }
    public void GoToLevel(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }
    /// <summary>
    /// Replaces the 1-based line with the integer's text and writes all lines back, rereading the
    /// file on each call.
    /// </summary>
    private static void lineChanger(int newValue, string fileName, int line_to_edit)
    {
        string[] arrLine = File.ReadAllLines(fileName);
        arrLine[line_to_edit - 1] = newValue.ToString("0");
        File.WriteAllLines(fileName, arrLine);
    }
    // Update is called once per frame
    void Update()
    {
        // Cancel returns to the scene named WorldSelect.
        if (Input.GetKeyUp(KeyCode.Escape) || Input.GetButtonUp("Cancel")) { SceneManager.LoadScene("WorldSelect"); }
        if (int.Parse(EventSystem.current.currentSelectedGameObject.name) != _levelActive) //Si le niveau sélectionné est différent du précédent
        {
            // The selected object's name is its 1-based level number, hence the -1 in each index.
            // Level 3 of world 2 reads index 32 in the save and target files and 27 in the names
            // file.
            _levelActive = int.Parse(EventSystem.current.currentSelectedGameObject.name);
            string cPB = pbLine[((worldID - 1) * 30) + _levelActive - 1];
            string cTTB = ttbLine[((worldID - 1) * 30) + _levelActive - 1];
            string cTTBe = ttbeLine[((worldID - 1) * 30) + _levelActive - 1];
            string cTTBu = ttbuLine[((worldID - 1) * 30) + _levelActive - 1];
            nameLevel.text = levelLine[((worldID - 1) * 25) + _levelActive - 1];
            pbLevel.text = cPB;
            ttbLevel.text = cTTB;
            ttbeLevel.text = cTTBe;
            ttbuLevel.text = cTTBu;
            // With no saved time, the panel is grey with sprite 0 and the ultimate row is hidden
            // by zero alpha.
            if (cPB == "")
            {
                bgLevel.GetComponent<Image>().color = new Color(0.8f, 0.8f, 0.8f, 1f);
                bgLevel.sprite = spriteList[0];
                ttbuBG.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
                ttbuLevel.color = new Color(0f, 0f, 0f, 0f);
            }
            else
            {
                // Strict comparisons mean a time equal to a target counts as meeting it, matching
                // the <= used in Start.
                if (float.Parse(cPB) > float.Parse(cTTB))
                {
                    bgLevel.GetComponent<Image>().color = new Color(0f, 0.7f, 0f, 1f);
                    bgLevel.sprite = spriteList[1];
                    ttbuBG.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
                    ttbuLevel.color = new Color(0f, 0f, 0f, 0f);
                }
                else if (float.Parse(cPB) > float.Parse(cTTBe))
                {
                    bgLevel.GetComponent<Image>().color = new Color(0.4f, 0f, 0f, 1f);
                    bgLevel.sprite = spriteList[2];
                    ttbuBG.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
                    ttbuLevel.color = new Color(0f, 0f, 0f, 0f);
                }
                else
                {
                    // The ultimate row becomes visible only once the expert target is met.
                    ttbuBG.GetComponent<Image>().color = new Color(0.9f, 0.6f, 0f, 1f);
                    ttbuLevel.color = new Color(0f, 0f, 0f, 1f);
                    // An empty ultimate target shows grey-blue with sprite 3, as if the target
                    // were missed.
                    if (cTTBu == "" || float.Parse(cPB) > float.Parse(cTTBu))
                    { 
                        bgLevel.GetComponent<Image>().color = new Color(0.6f, 0.6f, 0.7f, 1f);
                        bgLevel.sprite = spriteList[3];
                    }
                    else
                    {
                        bgLevel.GetComponent<Image>().color = new Color(0.9f, 0.8f, 0f, 1f);
                        bgLevel.sprite = spriteList[4];
                    }

                }
            }
        }
    }
}
