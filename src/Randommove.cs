/*
 * Wanders an object between random points around where it started. Start records that position and
 * picks a target offset up to moveRange on each axis. Update then steps toward the target at speed
 * units per second and picks a new target once within 0.01 of it.
 */
using UnityEngine;

public class Randommove : MonoBehaviour
{
    /// <summary>
    /// Half-size of the wander box on each axis; 10 lets targets fall anywhere from -10 to 10 of
    /// the start position.
    /// </summary>
    public Vector3 moveRange = new Vector3(10f, 10f, 10f);
    public float speed = 5f; // 移动速度

    private Vector3 startPosition;
    private Vector3 targetPosition;

    private void Start()
    {
        // 记录物体的起始位置
        startPosition = transform.position;

        // 设置随机目标位置
        SetNewTargetPosition();
    }

    private void Update()
    {
        // 控制物体朝目标位置移动
        transform.position = Vector3.MoveTowards(transform.position, targetPosition, Time.deltaTime * speed);

        // 如果到达目标位置，重新设置目标位置
        if (Vector3.Distance(transform.position, targetPosition) < 0.01f)
        {
            SetNewTargetPosition();
        }
    }

    /// <summary>
    /// Offsets are taken from startPosition, not the current position, so while this runs the
    /// object stays within ±moveRange of its start.
    /// </summary>
    private void SetNewTargetPosition()
    {
        // 生成随机目标位置
        Vector3 randomOffset = new Vector3(
            Random.Range(-moveRange.x, moveRange.x),
            Random.Range(-moveRange.y, moveRange.y),
            Random.Range(-moveRange.z, moveRange.z)
        );

        // 更新目标位置
        targetPosition = startPosition + randomOffset;
    }
}
