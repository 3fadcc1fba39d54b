/*
 * Cycles through a set of GameObjects on each click of the Button on the same object. The
 * previously shown object is deactivated, the next one in Objects is activated and its index is
 * written to Textik, wrapping to the first after the last.
 */
using UnityEngine;
using UnityEngine.UI;

//utils

public class ClickSwitchGameObject : MonoBehaviour
{

    int index = 0;

    public GameObject[] Objects;
    public Text Textik;

    GameObject m_current = null;


    void Start()
    {
        GetComponent<Button>().onClick.AddListener(Click);
    }

    void Click()
    {
        if (Objects == null || Objects.Length == 0)
        {
            return;
        }
        if (index >= Objects.Length)
        {
            index = 0;
        }
        SetGameObject(Objects[index]);
        Textik.text = index.ToString();
        index++;
    }

    public void SetGameObject(GameObject gameObject)
    {
        if (m_current != null)
        {
            m_current.SetActive(false);
        }

        m_current = gameObject;
        m_current.SetActive(true);
    }

    void Update()
    {

    }
}
