/*
 * Declares three states, numbered 0 to 2 in declaration order.
 */
using UnityEngine;
using DG.Tweening;

public enum AchvStatus {
    UNFINISH,WAITFORRECOVERY,COMPLETED
}
