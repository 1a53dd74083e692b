/*
 * Moves a monster one cell at a time on the grid held in TouchGame.mapData, with indices 0 to 5 on
 * each axis. In that grid 0 marks an empty cell and the monster writes 1001 into the cell it
 * occupies. A move happens 0.2 s after touched is called: detectMove picks a random free
 * neighbour, updates mapData, triggers an animation, tweens the parent to the cell position from
 * setPos and asks TouchGame to save. stopMove blocks all later moves.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class MonsterAction : MonoBehaviour
{

    /// <summary>
    /// Current grid column and row; detectMove keeps them in step with mapData.
    /// </summary>
    public int xx;
    public int yy;

    public TouchGame touchGame;

    private Animator anim;
    private int initx;
    private int inity;
    private Coroutine waitMove;
    private bool stopmove;

    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    IEnumerator t()
    {
        // Calls detectMove every 0.2 s for as long as the coroutine runs.
        while (true)
        {
            yield return new WaitForSeconds(0.2f);
            detectMove();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 探测是否能运动 能则移动
    /// </summary>
    void detectMove()
    {
        // Does nothing while the parent's y scale is below 1.
        if (transform.parent.localScale.y < 1)
        {
            return;
        }
        if (stopmove)  //如果设定停止
        {
            return;
        }
        if (touchGame == null)
        {
            return;
        }

        // There are always four slots in the order left, right, down, up. Each slot holds its
        // direction code 1 to 4 when free, or 0 when blocked, so a slot index and its code differ
        // by one.
        List<int> freepos = new List<int>();  //自由的位置
        bool bCan = false;
        if (xx - 1 >= 0 && touchGame.mapData[xx - 1][yy] == 0)
        {//左
            freepos.Add(1);
            bCan = true;
        }
        else
        {
            freepos.Add(0);
        }
        if (xx + 1 <= 5 && touchGame.mapData[xx + 1][yy] == 0)
        {//又
            freepos.Add(2);
            bCan = true;
        }
        else
        {
            freepos.Add(0);
        }
        if (yy - 1 >= 0 && touchGame.mapData[xx][yy - 1] == 0)
        {//下
            freepos.Add(3);
            bCan = true;
        }
        else
        {
            freepos.Add(0);
        }
        if (yy + 1 <= 5 && touchGame.mapData[xx][yy + 1] == 0)
        {//上
            freepos.Add(4);
            bCan = true;
        }
        else
        {
            freepos.Add(0);
        }

        if (bCan)
        {
            // The integer Random.Range excludes its upper bound, so it yields 0 to 3. It retries
            // until it hits a non-zero slot, and bCan guarantees that at least one exists.
            int n = Random.Range(0, 4);
            while (freepos[n] == 0)
            {
                n = Random.Range(0, 4);  //剔除0
            }
            switch (freepos[n])
            {  //随机挑选一个方向
                case 1://左
                    // The new cell is marked before the old one is cleared, and xx/yy change
                    // afterwards, so both writes use the pre-move coordinates.
                    touchGame.mapData[xx - 1][yy] = 1001;
                    touchGame.mapData[xx][yy] = 0;
                    anim.SetTrigger("walk");
                    xx--;
                    break;
                case 2: //右
                    touchGame.mapData[xx + 1][yy] = 1001;
                    touchGame.mapData[xx][yy] = 0;
                    anim.SetTrigger("walk");
                    xx++;
                    break;
                case 3: //下
                    touchGame.mapData[xx][yy - 1] = 1001;
                    touchGame.mapData[xx][yy] = 0;
                    anim.SetTrigger("back");
                    yy--;
                    break;
                case 4: //上
                    touchGame.mapData[xx][yy + 1] = 1001;
                    touchGame.mapData[xx][yy] = 0;
                    anim.SetTrigger("walk");
                    yy++;
                    break;
            }
            Vector3 target = touchGame.setPos(transform.parent.gameObject, xx, yy, false);
            // The tween moves the parent object, the same one whose scale is checked above.
            transform.parent.DOMove(target, 0.5f);
            touchGame.saveAllJew();
        }
    }


    public void jump()    //continue not used
    {


    }

    IEnumerator waitdetectMove()
    {
        yield return new WaitForSeconds(0.2f);
        detectMove();
    }
    /// <summary>
    /// 被触发 事件
    /// </summary>
    public void touched()
    {
        // The delayed call gives the 0.2 s gap before the move.
        waitMove = StartCoroutine("waitdetectMove");
    }

    public void stopMove()
    {
        stopmove = true;
        // StopCoroutine by name cancels a pending waitdetectMove started by name; the flag blocks
        // any later call.
        StopCoroutine("waitdetectMove");
    }

}
