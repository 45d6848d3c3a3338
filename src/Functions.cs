using UnityEngine;


[System.Serializable]
public class Functions : MonoBehaviour
{
    // Обертка над Instantiate для Unity-шного GameObject, задающая объект-родитель для instance - обязательный параметр
    public static void Instantiate(GameObject parent, GameObject child, Vector3 position, Quaternion rotation) {
        // Unity's overloaded bool operator makes a null or destroyed parent or child skip the
        // spawn silently.
        if (parent && child) {
            GameObject instance = Instantiate (child, position, rotation) as GameObject;
            // Assigning the parent after spawning keeps the instance's world position and
            // rotation.
            instance.transform.parent = parent.transform; 
        }
    }

    // Обертка для случая фиксации позиции и поворота instance на позиции и повороте объекта parent
    public static void Instantiate(GameObject parent, GameObject child) {
        // The instance takes the parent's own position and rotation, so it appears exactly on the
        // parent.
        if (parent && child)
            Instantiate (parent, child, parent.transform.position, parent.transform.rotation);
    }

    /// <summary>
    /// Orbits transform about point: the angle shifts the position along the axis, then the
    /// position is pulled back to its old distance from point.
    /// </summary>
    public static void RotateAround(
        Transform transform,            // Трансформ аватара или объекта
        Vector3 point,                  // Точка, вокруг которой производится вращение, обычно позиция камеры
        Vector3 axis,                   // Ось вращения, обычно - вектор направления взгляда камеры
        float angle,                    // Угол, полученный от датчика в любых единицах
        float tMove, float tRotation)   // Коэффициенты перемещения и поворота
    {
        Quaternion newPosRot = new Quaternion();
        
        // A larger angle moves the target further along the axis. A zero angle or zero axis leaves
        // the target on the current position, so nothing moves.
        Vector3 pos1 = transform.position - axis * angle;       // Мнимый поворот вектора трансфрома (поворот объекта)*5
        Vector3 ptpVector1 = transform.position - point;        // Вектор направления взгляда камеры
        // Rescaling keeps the radius. For example, a target at distance 2 from point is normalised
        // and then multiplied by the current distance, say 5, to land at distance 5.
        Vector3 pos3 = (pos1 - point).normalized * ptpVector1.magnitude;    // Модуль вектора взгляда на мнимый объект
        
        // Slerp runs between the offset vectors, not world positions, so point must be added back
        // afterwards.
        transform.position = Vector3.Slerp(ptpVector1, pos3, tMove);    // Перемещение объекта соответственно мнимому повороту
        transform.position += point;                                 // Перевод в рабочее пространство
        
        // LookRotation needs a non-zero direction. If transform sits on point, the direction is
        // zero.
        newPosRot = Quaternion.LookRotation(point - transform.position, Vector3.up); // Получение необходимого поворота
        transform.rotation = Quaternion.Slerp(transform.rotation, newPosRot, tRotation);    // Установка поворота
    }

    // Перегрузка метода RotateAround для случая инвертированного объекта и углов крена
    public static float RotateAround(
        Transform transform,            // Трансформ камеры, точки, к которой привязан аватар или объект
        GameObject @object,             // Трансформ аватара или объекта
        Vector3 axis,                   // Ось вращения, обычно - вектор направления взгляда камеры
        float angle,                    // Угол, полученный от датчика в любых единицах
        float tMove, float tRotation,   // Коэффициенты перемещения и поворота
        float angleMin, float angleMax, // Ограничения угла крена
        Vector3 vectorUp,               // Вектор направления вверх
        Vector3 vectorForward)          // Вектор направления вперед
    {
        Quaternion newPosRot = new Quaternion();
        
        // Same displacement as above, but the orbit centre is @object and the moved transform is
        // the first argument.
        Vector3 pos1 = transform.position - axis * angle;       // Мнимый поворот вектора трансфрома (поворот объекта)*5
        Vector3 ptpVector1 = transform.position - @object.transform.position;        // Вектор направления взгляда камеры
        Vector3 pos3 = (pos1 - @object.transform.position).normalized * ptpVector1.magnitude;    // Модуль вектора взгляда на мнимый объект
                
        // The angle between vectorForward and a copy with its y replaced by the flipped target's
        // y. Angle is always non-negative, so the sign is set below.
        float rotateAroundY = Vector3.Angle(vectorForward, new Vector3(vectorForward.x, (-1.0f*pos3).y, vectorForward.z)) * tRotation;    // Получение угла крена
        
        // The negated comparison also treats a NaN y as "down".
        if (!(pos3.y >= vectorForward.y))       // Если вектор смотрит вниз, угол крена переводится в отрицательную область
            rotateAroundY *= -1.0f;
                        
        // Both bounds are exclusive: at exactly angleMin or angleMax nothing moves. The angle is
        // still returned so callers can read it.
        if(!(rotateAroundY <= angleMin) && !(rotateAroundY >= angleMax))    // Ограничиваем угол вращения датчика
        {       
            transform.position = Vector3.Slerp(ptpVector1, pos3, tMove);    // Перемещение объекта соответственно мнимому повороту
            transform.position += @object.transform.position;   // Перевод в рабочее пространство
                    
            newPosRot = Quaternion.LookRotation(@object.transform.position - transform.position, Vector3.up); // Получение необходимого поворота
            transform.rotation = Quaternion.Slerp(transform.rotation, newPosRot, tRotation);   // Установка поворота
        }
        
        // This value is returned whether or not the move happened.
        return rotateAroundY;
    }
}
