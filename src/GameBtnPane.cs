/*
 * Each call to ChangeBtns refreshes the pane's score text with the best-score string that
 * LanguageManager builds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameBtnPane : MonoBehaviour {
    [SerializeField]
    private GameObject moredifficultBtn;
    [SerializeField]
    private GameObject easierBtn;
    [SerializeField]
    private GameObject startBtn;

    [SerializeField]
    private Text difficultyNameTx;
    [SerializeField]
    private Text difficultyInfoTx;
    [SerializeField]
    private Text difficultyInfoNumericTx;
    
    [SerializeField]
    private Text scoreTx;


    void Start() {
        
    }

    /// <summary>
    /// The text is set only here, so this must be called again after the best score changes.
    /// </summary>
    public void ChangeBtns() {
        scoreTx.text = LanguageManager.GetBestScoreForStartBtn();
    }
}
