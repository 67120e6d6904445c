/*
 * Types each dialogueArray entry into dialogueTxt, one character per textSpeed seconds, from a
 * coroutine started in Start. A click in Update clears the text, advances the field i and sets
 * skip and next, so the coroutine stops typing and begins the next entry.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DialogueController : MonoBehaviour
{
    public float textSpeed;
    public TextMeshProUGUI dialogueTxt;
    [TextArea(3,7)]
    public string[] dialogueArray;
    private string currentDialogue;
    int i = 0;
    bool next = false;
    bool skip= false;
    
    void Start()
    {
        dialogueTxt.text = "";
        StartCoroutine(typeDialogue());
   
    }

    void Update()
    {
        // Clicks on the last entry are ignored, so the coroutine then waits there indefinitely.
        if(Input.GetMouseButtonDown(0) && i < dialogueArray.Length -1 ) //next dialogue
        {
            dialogueTxt.text = "";
            i++;
            skip = true;
            next = true;
           
        }
    }

   

     IEnumerator typeDialogue() // diaglogue
     {
       while(true)
        {
            // The loop's i indexes characters, while this.i picks the entry.
            for (int i = 0; i < dialogueArray[this.i].Length; i++)
             {
                 if(skip)
                 {
                     break;
                 }
                 dialogueTxt.text += dialogueArray[this.i][i];
                 yield return new WaitForSeconds(textSpeed);
               
             }
            yield return new WaitUntil(()=>next == true);
            next = false;
            skip = false;
        }      
     }

}
