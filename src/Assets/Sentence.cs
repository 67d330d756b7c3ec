/*
 * Builds a random English text from Word assets. Generate runs as a coroutine: it sets a title
 * from Mainnoun and appends lengh sentences, each built from one of thirteen randomly chosen
 * templates. It then ends with a closing sentence. Before each sentence, WordReset draws fresh
 * nouns, verbs, a conjunction and prepositions into the shared fields that the templates read. One
 * sentence is added per frame, so the text grows over lengh frames.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Sentence : MonoBehaviour
{
    [SerializeField] Word noun;
    [SerializeField] Word verb;
    [SerializeField] Word conjunction;
    [SerializeField] Word preposition;
    [SerializeField] Word prep;
    /// <summary>
    /// Number of template sentences; zero or less gives only the closing sentence.
    /// </summary>
    [SerializeField] int lengh;
    public string Mainnoun;
    public string Syutyou;
    public string Tittle;

    /// <summary>
    /// Output is appended, so any text already set here stays at the front.
    /// </summary>
    [TextArea(1,100)]public string sentence;

    string NOUN;
   
    string NOUN2;
    string NOUN3;
    string NOUN4;

    string VERB;
    string VERB2;
    string VERB3;
    string VERB4;

    string CONJUNCTION;
    string PREP;
    string PREPOSITION;

    void Start()
    {
        // Started as a coroutine so Generate can yield between sentences.
        StartCoroutine("Generate");
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void WordReset()
    {
        // Only the English lists are read, and each list must be non-empty or the index is out of
        // range.
        NOUN = noun.English[UnityEngine.Random.Range(0, noun.English.Count)].Trim();
        NOUN2 = noun.English[UnityEngine.Random.Range(0, noun.English.Count)].Trim();
        NOUN3 = noun.English[UnityEngine.Random.Range(0, noun.English.Count)].Trim();
        NOUN4 = noun.English[UnityEngine.Random.Range(0, noun.English.Count)].Trim();
        VERB = verb.English[UnityEngine.Random.Range(0, verb.English.Count)].Trim();
        VERB2 = verb.English[UnityEngine.Random.Range(0, verb.English.Count)].Trim();
        VERB3 = verb.English[UnityEngine.Random.Range(0, verb.English.Count)].Trim();
        VERB4 = verb.English[UnityEngine.Random.Range(0, verb.English.Count)].Trim(); 
        CONJUNCTION = conjunction.English[UnityEngine.Random.Range(0, conjunction.English.Count)].Trim(); 
        PREP = prep.English[UnityEngine.Random.Range(0, prep.English.Count)].Trim(); 
        PREPOSITION = preposition.English[UnityEngine.Random.Range(0, preposition.English.Count)].Trim();
        // A trailing space after each trimmed word lets the templates join words by plain
        // concatenation. As a result, the last word keeps its space before the closing mark, as in
        // "cat runs on mat .", and the next sentence follows the full stop directly.
        NOUN += " ";
        NOUN2 += " ";
        NOUN3 += " ";
        NOUN4 += " ";
        VERB += " ";
        VERB2 += " ";
        VERB3 += " ";
        VERB4 += " ";
        CONJUNCTION += " ";
        PREP += " ";
        PREPOSITION += " ";
    }
    

    IEnumerator Generate()
    {
        
        Tittle = "What is the "+Mainnoun+" ?";
        
        for (int i = lengh; i > 0; i--)
        {
            // The upper bound is exclusive for integers, so values run 1 to 13 and every branch
            // below can be chosen.
            int generatenum = UnityEngine.Random.Range(1, 14);
            // Draws fresh words for each sentence; without it every sentence would reuse the same
            // picks.
            WordReset();
            //minimum
            if (generatenum == 1)
            {
                //N v prep N
                sentence += NOUN + VERB + PREPOSITION + NOUN2 + ".";
            }
            else if (generatenum == 2)
            {
                //N v conjunction the N2 v2
                sentence += NOUN + VERB + CONJUNCTION + "the "+NOUN2 + VERB2+".";
            }
            else if (generatenum == 3)
            {
                //conjunction N v prep N2
                sentence +=CONJUNCTION + NOUN + VERB + PREPOSITION + NOUN2 + ".";
            }

            //normal
            else if (generatenum == 4)
            {
                //N is the N prep N
                sentence += NOUN +"is the "+ NOUN2 + PREPOSITION + NOUN3 + ".";
            }
            else if (generatenum == 5)
            {
                //N is the N conjuction N v
                sentence += NOUN + "is the " + NOUN2 + CONJUNCTION + NOUN3 + VERB  + ".";
            }
            else if (generatenum == 6)
            {
                //N is the N conjuction N is the N2
                sentence += NOUN + "is the " + NOUN2 + CONJUNCTION + NOUN3 + "is the " + NOUN4 + ".";
            }
            else if (generatenum == 7)
            {
                //conjuction N is the N conjuction N
                sentence += CONJUNCTION + NOUN + "is the " + NOUN2 + CONJUNCTION + NOUN3 + ".";
            }
            //special
            else if (generatenum == 8)
            {
                //d you know N(NOUN)?
                sentence += "Do you know " + NOUN + "?";
            }
            else if (generatenum == 9)
            {
                
                sentence += "What is the " + NOUN + CONJUNCTION + NOUN2 + "?";
            }
            else if (generatenum == 10)
            {
                sentence += "Why does " + NOUN + VERB + CONJUNCTION + NOUN2 + "?";
            }

            //really special
            else if (generatenum == 11)
            {
                //N is the N prep N conjunction N
                sentence += NOUN + "is the " + NOUN2 + PREPOSITION + NOUN3 + CONJUNCTION + NOUN4 +".";
            }
            else if (generatenum == 12)
            {
                //n v n that N v conjuction N.
                sentence += NOUN + VERB + NOUN2 + "that " + NOUN3 + VERB2 + CONJUNCTION + NOUN4 +".";
            }
            else if (generatenum == 13)
            {
                //n v n that N is Ning v conjuction N.
                sentence += NOUN + VERB + NOUN2 + "that is " + NOUN3 + "ing " + VERB2 + CONJUNCTION + NOUN4 + ".";
            }
            // Waits one frame per sentence.
            yield return null;
        }

        // Picks its own noun and verb instead of calling WordReset, so it joins them with an
        // explicit single space.
        sentence += "Finally I think " + noun.English[UnityEngine.Random.Range(0, noun.English.Count)].Trim() + " " + verb.English[UnityEngine.Random.Range(0, verb.English.Count)].Trim() + " on the above.";

    }
}
