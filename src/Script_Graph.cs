/*
 * Draws the last round on the results screen: one copy of the point template for each question,
 * left to right, low for a question that was answered wrong and high otherwise. One sequence shows
 * the points one after another.
 */
using DG.Tweening;
using UnityEngine;

public class Script_Graph : MonoBehaviour
{
    public GameObject pointTemplate;
    public float width = 800;
    public float height = 300;

    private Sequence _lineSequence;

    private void Start()
    {
        var sceneManager = Script_SceneManager.getInstance();
        int questionTotal = sceneManager.GetPlayerQuestionTotal;

        _lineSequence = DOTween.Sequence();

        // Mistakes are kept as the number of the question, counted from one.
        for (int i = 1; i <= questionTotal; i++)
        {
            float y = sceneManager.GetPlayerMistakes.Contains(i) ? 0 : height;
            Vector3 position = transform.position + new Vector3(width * i / questionTotal, y, 0);

            GameObject point = Instantiate(pointTemplate, position, Quaternion.identity);
            point.transform.SetParent(transform);
            point.SetActive(true);
            point.transform.localScale = Vector3.zero;

            _lineSequence.Append(point.transform.DOScale(Vector3.one, 0.2f));
        }
    }

    public void LineSequenceComplete()
    {
        if (!_lineSequence.IsComplete())
        {
            _lineSequence.Complete();
        }
    }
}
