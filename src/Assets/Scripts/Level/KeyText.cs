using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class KeyText : MonoBehaviour
{
    DBManager DBM;
    // Start is called before the first frame update
    void Start()
    {
       DBM = GameObject.Find("GameController").GetComponent<DBManager>();
    }

    public void init()
    {
        StartCoroutine(ReadKeyAmount());
    }

    // Update is called once per frame
    void Update()
    {
      
    }

    IEnumerator ReadKeyAmount()
    {
        yield return StartCoroutine(DBM.ReadKeys(gameObject.GetComponent<Text>()));
        yield return new WaitForSeconds(5);
        StartCoroutine(ReadKeyAmount());
    }
}
