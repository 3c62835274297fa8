/*
 * Runs one stage of the slicing bonus game. StartGame spawns every configured item as a child. The
 * Fire coroutine then launches the items group by group, either one at a time or all at once, with
 * set or random forces and waits. OnItemCut counts cut non-trap items in StageCut. The stage
 * reports to the bonus game when no children remain or 10 seconds after the last launch, whichever
 * comes first.
 */
using UnityEngine;
using System.Collections;

using SlotMachine.Common;

namespace SlotMachine.TYPE.B00
{
	public class SlotMachineBonusGameStage : MonoBehaviour
    {
        [SerializeField] BonusGameItemGroupInfo[] itemGroupInfo;
        [SerializeField] GameObject[] prefabGameItem;
       
        private bool run = false;
        [SerializeField] float[] forceRangeX = new float[2];
        [SerializeField] float[] forceRangeY = new float[2];
        [SerializeField] float[] positionRangeX = new float[2];
        [SerializeField] float[] rotateRange = new float[2];
        
        [SerializeField] Vector3 defaultItemScale = new Vector3(1,1,1);
        [SerializeField] float defaultGravity = 0.3f;

        public int StageCut { get; set; }
        private SlotMachineLogic Logic { get { return SlotMachineLogic.Instance; } }
        private SlotMachine Machine { get { return SlotMachineBase.Instance as SlotMachine; } }
        private SlotMachineGRC Server { get { return SlotMachineGRC.Instance; } }

        void Update()
        {
            if (run)
            {
                // Cut items, their pieces and their slice effects stay under this stage until
                // their delayed Destroy runs, so the stage ends only when all of them are gone.
                // Cancelling the pending Invoke keeps NextStage from running a second time.
                if (transform.childCount <= 0)
                {
                    CancelInvoke("NextStage");
                    NextStage();
                }
            }
        }

        public int GetItemCountExceptTrap()
        {
            int ret = 0;
            return ret;
        }
        void ClearBonusGameItem()
        {
            for (int i = 0; i < transform.childCount; ++i)
            {
                Destroy(transform.GetChild(i).gameObject);
            }
        }

        int[] CreateGameItemIndexArray(int length, bool randomTrap)
        {
            int[] pickIndexArray = new int[length];
            for (int i = 0; i < length; ++i)
            {
                pickIndexArray[i] = i;
            }

            // Builds the launch order 0..length-1. With randomTrap, one random index swaps places
            // with the last, so that item fires last: with length 4 and pick 1 the order is 0, 3,
            // 2, 1.
            if (randomTrap)
            {
                int pick = Random.Range(0, length);

                pickIndexArray[pick] = pickIndexArray[length - 1];
                pickIndexArray[length - 1] = pick;
            }

            return pickIndexArray;
        }

        void CreateBonusGameItem()
        {
            ClearBonusGameItem();
            for (int groupIndex = 0; groupIndex < itemGroupInfo.Length; ++groupIndex)
            {
                BonusGameItemGroupInfo groupInfo = itemGroupInfo[groupIndex];

                BonusGameItemInfo[] itemInfo = groupInfo.itemInfo;

                for (int infoIndex = 0; infoIndex < itemInfo.Length; ++infoIndex)
                {
                    BonusGameItemInfo info = itemInfo[infoIndex];

                    // Trap items always use prefab 0. Other items pick from prefabs 1 to Length-1,
                    // because the integer Random.Range excludes its upper bound.
                    int prefabIndex = info.trap ? 0 : Random.Range(1, prefabGameItem.Length);

                    info.gameItem = NGUITools.AddChild(gameObject, prefabGameItem[prefabIndex]);

                    SlotMachineBonusGameItem item = info.gameItem.GetComponent<SlotMachineBonusGameItem>();

                    // Random position mode sets only x, within positionRangeX, and leaves y and z
                    // at 0.
                    Vector3 pos = (groupInfo.positionMode == PositionMode.Random) ? new Vector3(Random.Range(positionRangeX[0], positionRangeX[1]), 0, 0) : info.position;
                    info.position = pos;
                    // A gravity of 0 counts as unset and takes defaultGravity.
                    if (info.gravity == 0) info.gravity = defaultGravity;

                    // The stage passes itself as the event receiver, so cut items reach its
                    // OnItemCut.
                    item.Initialize(gameObject, pos, info.rotation, defaultItemScale, info.trap);

                    // Writing info back keeps gameItem, position and gravity in the array that
                    // Fire reads.
                    itemInfo[infoIndex] = info;
                }
            }
        }



        public void Reset()
        {
            gameObject.SetActive(false);
            run = false;

            StageCut = 0;

            ClearBonusGameItem();
        }
		
		public void StartGame()
        {
            gameObject.SetActive(true);

            CreateBonusGameItem();

            // run is set only after the items exist; if there are no items at all, Update ends the
            // stage on the next frame.
            run = true;

		    StartCoroutine(Fire());
        }
        
		IEnumerator Fire()
		{
            for (int g = 0; g < itemGroupInfo.Length; ++g)
            {
                BonusGameItemGroupInfo groupInfo = itemGroupInfo[g];
                BonusGameItemInfo[] itemInfo = groupInfo.itemInfo;

                int[] pickIndexArray = CreateGameItemIndexArray(itemInfo.Length, groupInfo.randomTrap);

				for (int index = 0; index < itemInfo.Length; ++index)
				{
                    if (itemInfo.Length <= pickIndexArray[index])
                    {
                        continue;
                    }

                    BonusGameItemInfo info = itemInfo[pickIndexArray[index]];

                    // Items already destroyed compare equal to null and are skipped.
                    if (info.gameItem == null) continue;//FAILSAFE

                    SlotMachineBonusGameItem item = info.gameItem.GetComponent<SlotMachineBonusGameItem>();
                    if (item == null) continue;//FAILSAFE

                    if (!item.gameObject.activeInHierarchy)
                    {
                        item.gameObject.SetActive(true);
                    }

                    Vector2 force = (groupInfo.randomForce) ?
                        new Vector2(Random.Range(forceRangeX[0], forceRangeX[1]), Random.Range(forceRangeY[0], forceRangeY[1])) : info.force;

                    //INVERSE OUT - OF - BOUNDS VELOCITY.X ON OBJECT
                    if (groupInfo.positionMode == PositionMode.Random)
                    {
                        // A randomly placed item more than 280 units from the centre that would
                        // fly further outward has its horizontal force reversed.
                        if ((info.gameItem.transform.localPosition.x > 280f && force.x > 0) ||
                            (info.gameItem.transform.localPosition.x < -280f && force.x < 0))
                        {
                            force.x *= -1f;
                        }
                    }

                    item.Firing(force, Random.Range(rotateRange[0], rotateRange[1]), info.gravity);
                    

                    // Sequential groups wait between shots: 0.5 to 1 second when positions are
                    // random, otherwise nextFireTime. Other fire modes launch the whole group in
                    // the same frame.
                    if (groupInfo.fireMode == FireMode.Sequential)
                    {
                        float projectileSpawnTime = (groupInfo.positionMode == PositionMode.Random) ? Random.Range(0.5f, 1f) : groupInfo.nextFireTime;
                        yield return new WaitForSeconds(projectileSpawnTime);
                    }
                }

                if (g+1 != itemGroupInfo.Length)
                {
                    // A nextGroupTime of -1 means a random wait of 0.5 to 1 second; no wait
                    // follows the last group.
                    float nextProjectileGroupWaitTime = (groupInfo.nextGroupTime == -1f) ? Random.Range(0.5f, 1f) : groupInfo.nextGroupTime;
                    yield return new WaitForSeconds(nextProjectileGroupWaitTime);
                }
			}

            Invoke("NextStage", 10.0f);
		}

        void OnItemCut(GameObject cuttingObj)
        {
            SlotMachineBonusGameItem item = cuttingObj.GetComponent<SlotMachineBonusGameItem>();
            if (item.IsTrap == false) ++StageCut;
        }

        private void NextStage()
        {
            // run is cleared first so Update cannot call NextStage again.
            run = false;

            Machine.BonusGame.NextStage();
        }
	}
}
