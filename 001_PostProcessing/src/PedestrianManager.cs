/*
 * Spawns pedestrians in a self-repeating loop. Every 1.5 seconds it sets a population cap from
 * TimeManager.hours, adds one random person prefab if the shared count is below that cap, and
 * sometimes adds a dog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PedestrianManager : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
        StartCoroutine("wait");
	}
    public GameObject person1;
    public GameObject person2;
    public GameObject person3;
    public GameObject person4;
    public GameObject person5;
    public GameObject person6;
    public GameObject person7;
    public GameObject person8;
    public GameObject child;
    public GameObject police;
    public GameObject dog;
    private int maxpeople = 1;
    /// <summary>
    /// Static, so the count is shared by every manager and persists across scene loads; this class
    /// only ever increments it.
    /// </summary>
    public static int currentPeople = 1;
    public static bool dogExists;

    IEnumerator wait()
    {
        yield return new WaitForSeconds(1.5f);

        // With whole hours, 7–9 allows 5 people, 10–16 allows 4, 17–19 allows 6, and any other
        // hour allows 2; for example, hour 18 gives a cap of 6.
        if (TimeManager.hours > 6 && TimeManager.hours < 10)
        {
            maxpeople = 5;
        }
        else if (TimeManager.hours > 9 && TimeManager.hours < 12)
        {
            maxpeople = 4;
        }
        else if (TimeManager.hours > 11 && TimeManager.hours < 15)
        {
            maxpeople = 4;
        }
        else if (TimeManager.hours > 14 && TimeManager.hours < 17)
        {
            maxpeople = 4;
        }
        else if (TimeManager.hours > 16 && TimeManager.hours < 20)
        {
            maxpeople = 6;
        }
        else
        {
            maxpeople = 2;
        }

        if (currentPeople < maxpeople)
            {
                currentPeople += 1;
            // Integer Range excludes the upper bound, so it yields 0–8; case 8 repeats person2,
            // giving it 2 in 9 odds while each other prefab gets 1 in 9.
            switch (UnityEngine.Random.Range(0,9))
            {
                case 0:
                    Instantiate(person1);
                    break;
                case 1:
                    Instantiate(person2);
                    break;
                case 2:
                    Instantiate(person3);
                    break;
                case 3:
                    Instantiate(person4);
                    break;
                case 4:
                    Instantiate(person5);
                    break;
                case 5:
                    Instantiate(person6);
                    break;
                case 6:
                    Instantiate(person7);
                    break;
                case 7:
                    Instantiate(person8);
                    break;
                case 8:
                    Instantiate(person2);
                    break;
                default:
                    Instantiate(person1);
                    break;
            }
            
            }

            // A dog spawns with a 3 in 500 (0.6%) chance per pass, only when none has been spawned
            // and GameManager.hasDog is 0; this class never sets dogExists back to false.
            if (UnityEngine.Random.Range(0, 500) < 3 && !dogExists && GameManager.theGameManager.hasDog == 0)
            {
            Instantiate(dog);
            dogExists = true;
            }
        // Starting a fresh coroutine by name after each pass repeats the loop until the object is
        // disabled or destroyed.
        StartCoroutine("wait");

    }
}
