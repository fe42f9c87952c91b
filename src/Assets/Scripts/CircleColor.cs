/*
 * Drives the world-select screen from two text files: _SaveTime.txt, read as 30-line blocks per
 * world, and _LevelNames.txt for titles. Start tints each unlocked world button by score tier and
 * hides buttons of locked worlds. When the previous world has enough levels cleared, it writes an
 * unlock flag into the save file instead. Update jumps the selection ten worlds forward or back on
 * key or gamepad input. Whenever the selected button changes, it refreshes the panel's title,
 * thumbnail, counts and tier colours. Both methods use the arrays loaded once in Start.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

public class CircleColor : MonoBehaviour
{
    //Textes d'UI
    [SerializeField] TextMeshProUGUI titleText;
    [SerializeField] TextMeshProUGUI completedText;
    [SerializeField] TextMeshProUGUI scoreText;
    //Images des différents éléments d'UI
    [SerializeField] Image worldBG;
    [SerializeField] Image titleBG;
    [SerializeField] Image infosBG;
    [SerializeField] Image worldThumbnail;
    //Listes des boutons
    public List<Button> buttonList = new List<Button>();
    /// <summary>
    /// Parallel to buttonList by index; the object for a locked world is deactivated in Start.
    /// </summary>
    public List<GameObject> buttonListActive = new List<GameObject>();
    public List<Sprite> thumbnailList = new List<Sprite>();
    [SerializeField] public GameObject changeChapter;
    public int levelsToClear;
    public int scoreLimit_1;
    public int scoreLimit_2;
    public int scoreLimit_3;
    int _worldActive;
    string[] scoreLine;
    string[] nameLine;

    // Start is called before the first frame update
    void Start()
    {
        // A world button named 0 would be needed to match this, so the first Update normally
        // refreshes the detail panel.
        _worldActive = 0;
        string fileName = "_SaveTime.txt"; //Livret de records des temps
        string fileNameLevels = "_LevelNames.txt"; //Livret de levels : contient les noms de tous les niveaux
        scoreLine = File.ReadAllLines(fileName); //On initialise le texte comme étant le livret de records
        nameLine = File.ReadAllLines(fileNameLevels); //Idem, avec le livret de levels
        for (int i = 0; i < buttonList.Count; i++)
        {
            int worldUnlocked = int.Parse(scoreLine[(i * 30) + 25]);
            int levelsCleared = int.Parse(scoreLine[(i * 30) + 26]);
            int worldScore = int.Parse(scoreLine[(i * 30) + 27]);
            if (worldUnlocked == 0)
            {
                // For a locked world, the previous world's levels-cleared count decides whether to
                // unlock it now.
                int prevLevelsCleared = int.Parse(scoreLine[(((i - 1) * 30) + 26)]);
                if (prevLevelsCleared >= levelsToClear)
                {
                    // lineChanger takes a 1-based line, so i*30+26 rewrites index i*30+25, this
                    // world's unlocked flag. scoreLine is not updated, so the button keeps its
                    // default colour until the scene is loaded again.
                    lineChanger(1, fileName, (i * 30) + 26);
                }
                else
                {
                    // The world stays locked and its button object is hidden.
                    buttonListActive[i].SetActive(false);
                }
            }
            else
            {
                // Unlocked worlds below levelsToClear keep the button's own colour. The rest take
                // the first tier whose limit the score is under: green, dark red, grey-blue, or
                // gold once scoreLimit_3 is reached.
                if (levelsCleared >= levelsToClear)
                {
                    if (worldScore < scoreLimit_1)
                    {
                        buttonList[i].GetComponent<Image>().color = new Color(0f, 1f, 0f, 1f);
                    }
                    else if (worldScore < scoreLimit_2)
                    {
                        buttonList[i].GetComponent<Image>().color = new Color(0.6f, 0f, 0f, 1f);
                    }
                    else if (worldScore < scoreLimit_3)
                    {
                        buttonList[i].GetComponent<Image>().color = new Color(0.6f, 0.6f, 0.7f, 1f);
                    }
                    else
                    {
                        buttonList[i].GetComponent<Image>().color = new Color(1f, 0.9f, 0f, 1f);
                    }
                }
            }
        }
        // Index 325 is 10*30+25, the unlocked flag of the eleventh world block.
        if (int.Parse(scoreLine[325]) == 1) //Deuxième planète débloquée
        {
            changeChapter.SetActive(true);
        }
    }
    public void GoToWorld(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }
    /// <summary>
    /// Rereads the file, replaces 1-based line line_to_edit with newValue and rewrites the whole
    /// file; the cached scoreLine array is left as it was.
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
        //Si des inputs de boutons de manette ou clavier sont données : transitions
        if (Input.GetKeyUp(KeyCode.Escape) || Input.GetButtonUp("Cancel")) { SceneManager.LoadScene(0); }
        // Q or Run jumps ten worlds ahead when that world's cached flag is 1. Example: world 3
        // checks index 12*30+25 = 385 and selects buttonList[12], world 13. From world 11 upward
        // it targets buttonList[20], world 21, through index 625.
        if (Input.GetKeyUp(KeyCode.Q) || Input.GetButtonUp("Run"))
        {
            if (_worldActive <= 10 && int.Parse(scoreLine[((_worldActive + 9) * 30) + 25]) == 1)
            {
                DestinationButton(buttonList[_worldActive + 9]);
            }
            else if (_worldActive > 10 && int.Parse(scoreLine[625]) == 1)
            {
                DestinationButton(buttonList[20]);
            }
        }
        // D or Return jumps back ten worlds, only from world 11 upward. World 14 selects
        // buttonList[3], world 4; any world above 20 goes to buttonList[10], world 11.
        if (Input.GetKeyUp(KeyCode.D) || Input.GetButtonUp("Return"))
        {
            if (_worldActive - 10 > 0)
            {
                if (_worldActive > 20) { DestinationButton(buttonList[10]); }
                else { DestinationButton(buttonList[_worldActive - 11]); }
            }
        }
        //Affichage des détails des mondes
        if (int.Parse(EventSystem.current.currentSelectedGameObject.name) != _worldActive) //Si le monde sélectionné est différent du précédent
        {
            // Every selectable object must be named with its 1-based world number, since the name
            // is parsed as an int and used for indexing.
            _worldActive = int.Parse(EventSystem.current.currentSelectedGameObject.name);
            int levelsDone = int.Parse(scoreLine[((_worldActive - 1) * 30) + 26]);
            int scoreDone = int.Parse(scoreLine[((_worldActive - 1) * 30) + 27]);
            // World titles follow the level names in _LevelNames.txt, so world 1 reads index 575.
            titleText.text = nameLine[574 + _worldActive];
            worldThumbnail.sprite = thumbnailList[_worldActive - 1];
            // Below levelsToClear the panel stays white and shows progress toward levelsToClear,
            // with no score target.
            if (levelsDone < levelsToClear)
            {
                worldBG.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.3f);
                titleBG.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.8f);
                infosBG.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.8f);
                completedText.text = "Levels cleared : " + levelsDone.ToString("0") + "/" + levelsToClear.ToString("0");
                scoreText.text = "World score : " + scoreDone.ToString("0");
            }
            else //Texte non-DLC
            {
                // The cleared count is shown out of a fixed 25 here, and the score out of the next
                // limit not yet reached.
                completedText.text = "Levels cleared : " + levelsDone.ToString("0") + "/25";
                if (scoreDone < scoreLimit_1)
                {
                    worldBG.GetComponent<Image>().color = new Color(0f, 1f, 0f, 0.3f);
                    titleBG.GetComponent<Image>().color = new Color(0f, 1f, 0f, 0.8f);
                    infosBG.GetComponent<Image>().color = new Color(0f, 1f, 0f, 0.8f);
                    scoreText.text = "World score : " + scoreDone.ToString("0") + "/" + scoreLimit_1.ToString("0");
                }
                else if (scoreDone < scoreLimit_2)
                {
                    worldBG.GetComponent<Image>().color = new Color(0.6f, 0f, 0f, 0.3f);
                    titleBG.GetComponent<Image>().color = new Color(0.6f, 0f, 0f, 0.8f);
                    infosBG.GetComponent<Image>().color = new Color(0.6f, 0f, 0f, 0.8f);
                    scoreText.text = "World score : " + scoreDone.ToString("0") + "/" + scoreLimit_2.ToString("0");
                }
                else //Texte DLC
                {
                    // Set before the last check, so scoreLimit_3 stays the shown target even after
                    // the score passes it.
                    scoreText.text = "World score : " + scoreDone.ToString("0") + "/" + scoreLimit_3.ToString("0");
                    if (scoreDone < scoreLimit_3)
                    {
                        worldBG.GetComponent<Image>().color = new Color(0.6f, 0.6f, 0.7f, 0.3f);
                        titleBG.GetComponent<Image>().color = new Color(0.6f, 0.6f, 0.7f, 0.8f);
                        infosBG.GetComponent<Image>().color = new Color(0.6f, 0.6f, 0.7f, 0.8f);
                    }
                    else
                    {
                        worldBG.GetComponent<Image>().color = new Color(1f, 0.9f, 0f, 0.3f);
                        titleBG.GetComponent<Image>().color = new Color(1f, 0.9f, 0f, 0.8f);
                        infosBG.GetComponent<Image>().color = new Color(1f, 0.9f, 0f, 0.8f);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Moving the EventSystem selection lets the next Update refresh the panel for the new world.
    /// </summary>
    public void DestinationButton(Button destinationButton)
    {
        destinationButton.Select();
    }
}
