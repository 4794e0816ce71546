/*
 * Sets up and runs the interface root: at startup it picks a screen scale, configures two
 * orthographic cameras whose world origin is the top-left corner, and builds the stage and a pool
 * of batch meshes. When a mouse is present, each Update hit-tests the cursor against the stage and
 * compares button and hover state with the previous frame; held keys are compared the same way.
 * The resulting events are queued and then executed together at the end of Update. DrawHack and
 * Draw walk the element tree and gather drawables into a batch until the material changes, then
 * copy their vertex data into a pooled mesh and draw it at once.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace UI
{
    public class UIMain: MonoBehaviour
    {
        /// <summary>
        /// Count of vertices, contained in one mesh
        /// </summary>
        private const int MESH_VERTEX_STEP = 100;

        /// <summary>
        /// At first creation count number of meshes will be created
        /// </summary>
        private const int INIT_MESH_VERTEX_STEPS = 20;

        /// <summary>
        /// Ссылочка на себя :)
        /// </summary>
        public static UIMain instance;

        /// <summary>
        /// Изменять ли разрешение приложения?
        /// Случае T: 1024x768;  2. 2048x1536
        /// Случае F: как задано настройками разрешения.
        /// </summary>
        public  bool useZoom;

        /// <summary>
        /// Глубина камеры отрисовывающей UI
        /// </summary>
        public int   drawDepth   = 100;

        /// <summary>
        /// Условная ширина экрана, если ставится флаг zoom
        /// </summary>
        public int   zoomWidth   = 1024;

        /// <summary>
        /// Условная высота экрана, если ставится флаг zoom
        /// </summary>
        public int   zoomHeight  = 768;

        public static float uiMainTime;

        private Material _lineMaterial;
        private Camera uiCamera;
        private UIStage _stage;

        private Camera hackCamera;
        /// <summary>
        /// Added to the stage in Awake; DrawHack renders it alone and Draw hides it while rendering
        /// the rest of the stage.
        /// </summary>
        public  UISprite hackSprite;
        /// <summary>
        /// Queue storage; records past _eventsToExecute are kept for reuse rather than removed.
        /// </summary>
        private List<EventRecord> _events = new List<EventRecord>();

        internal TweenManager _tweenManager;

        public Transform normalCameraObject, hackCameraObject;

        /// <summary>
        /// Awake sets it to 1 or 2; Update divides the mouse position by it to get stage
        /// coordinates.
        /// </summary>
        internal float _screenScale;

        /// <summary>
        /// Cursor in stage coordinates, with y measured downward from the top edge.
        /// </summary>
        internal Vector2 _mousePosition;

        /// <summary>
        /// Captured once in Awake; when false, Update skips hit-testing, all mouse events and
        /// scroll.
        /// </summary>
        private bool _checkMouseEvents;

        #region Variables for mouse-events

        /// <summary>
        /// The hit object and its ancestors as of the previous Update; comparing it with the new
        /// chain yields MouseOut and MouseOver.
        /// </summary>
        private List<UIObject> _mouseMoveUpTree = new List<UIObject>();
        private List<UIObject> _tempObjList = new List<UIObject>();

        /// <summary>
        /// Set to the hit object when the left button goes down and cleared on release; a press
        /// counts as held only while this is non-null.
        /// </summary>
        private UIObject _leftMouseDownObject;
        /// <summary>
        /// Event objects are created once and reused, with only mousePos (and eventData for scroll)
        /// rewritten, so one instance can sit in several queue records in a frame.
        /// </summary>
        private MouseEvent _leftMouseDownEvent = new MouseEvent(EventType.MouseLeftDown);
        private MouseEvent _leftMouseUpEvent = new MouseEvent(EventType.MouseLeftUp);
        private MouseEvent _leftMouseClickEvent = new MouseEvent(EventType.MouseLeftClick);

        private MouseEvent _mouseMoveEvent = new MouseEvent(EventType.MouseMove);
        private MouseEvent _mouseOverEvent = new MouseEvent(EventType.MouseOver);
        private MouseEvent _mouseOutEvent = new MouseEvent(EventType.MouseOut);

        private UIObject _rightMouseDownObject;
        private MouseEvent _rightMouseDownEvent = new MouseEvent(EventType.MouseRightDown);
        private MouseEvent _rightMouseUpEvent = new MouseEvent(EventType.MouseRightUp);

        private UIObject _middleMouseDownObject;
        private MouseEvent _middleMouseDownEvent = new MouseEvent(EventType.MouseMiddleDown);
        private MouseEvent _middleMouseUpEvent = new MouseEvent(EventType.MouseMiddleUp);

        private MouseEvent _mouseScrollEvent = new MouseEvent(EventType.MouseScroll);
        #endregion

        private int _eventsToExecute;

        /// <summary>
        /// Traced keys seen pressed and not yet seen released; feeds KeyUp detection and the
        /// modifier properties.
        /// </summary>
        private List<KeyCode> _downButtons = new List<KeyCode>();

        private EventBase _enterFrameEvent = new EventBase(EventType.EnterFrame);
        private EventBase _exitFrameEvent = new EventBase(EventType.ExitFrame);

        /// <summary>
        /// Only these keys ever produce KeyDown and KeyUp events or enter _downButtons.
        /// </summary>
        private static KeyCode[] tracedKeys =
        {
            KeyCode.A, KeyCode.B, KeyCode.C, KeyCode.D, KeyCode.E, KeyCode.F, KeyCode.G, KeyCode.H,
            KeyCode.I, KeyCode.J, KeyCode.K, KeyCode.L, KeyCode.M, KeyCode.N, KeyCode.O, KeyCode.P, 
            KeyCode.Q, KeyCode.R, KeyCode.S, KeyCode.T, KeyCode.U, KeyCode.V, KeyCode.W, KeyCode.X, 
            KeyCode.Y, KeyCode.Z, 
            KeyCode.Escape, KeyCode.Backspace, KeyCode.Tab, KeyCode.Space, KeyCode.Clear, KeyCode.Return, 
            KeyCode.Pause, KeyCode.Exclaim,
            KeyCode.LeftAlt, KeyCode.RightAlt, KeyCode.AltGr, KeyCode.LeftControl, KeyCode.RightControl, 
            KeyCode.LeftShift, KeyCode.RightShift, 
            KeyCode.Alpha0, KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3, KeyCode.Alpha4,  
            KeyCode.Alpha5, KeyCode.Alpha6, KeyCode.Alpha7, KeyCode.Alpha8, KeyCode.Alpha9, 
            KeyCode.Plus, KeyCode.KeypadPlus, KeyCode.Minus, KeyCode.KeypadMinus
        };

        public float screenScale
        {
            get { return _screenScale; }
        }

        public UIStage stage
        {
            get { return _stage; }
        }

        public Vector2 mousePosition
        {
            get { return _mousePosition; }
        }

        #region Variables for rendering

        /// <summary>
        /// Material of the batch being gathered; null means no batch is open.
        /// </summary>
        private Material _currentMaterial;
        private List<UIDrawAbleObject> _objectsToRender = new List<UIDrawAbleObject>();
        /// <summary>
        /// Sum of _imageCount over the open batch; RenderCache writes four vertices per image.
        /// </summary>
        private int _cacheImageCount;
        private Mesh _mesh;

        private MeshRecord[] _meshes;
        #endregion

        protected void Awake()
        {
            instance = this;
            // Seeds the tween clock so the first UpdateTweens delta counts from Awake.
            lastFrameTime = Time.realtimeSinceStartup;

            _tweenManager = new TweenManager();

            // Touches no longer appear as mouse input; on a device without a mouse the whole mouse
            // block in Update is skipped.
            Input.simulateMouseWithTouches = false;
            _checkMouseEvents = Input.mousePresent;

            _mesh = new Mesh();
            _mesh.MarkDynamic();

            UIAtlasManager.Init(GetComponentsInChildren<UIAtlas>());

            // These become the stage size and camera extents, and are halved below when scale 2
            // applies.
            int width = Screen.width, height = Screen.height;
                
            // Обработка случая retina display
            if (useZoom)
            {
                // Integer division: a screen smaller than the zoom size in either dimension yields
                // 0 (for example 800x600 gives 0), and that falls to scale 1 like a result of 1.
                int scale = Mathf.Min(width/zoomWidth, height/zoomHeight);

                // Не даем масштаб больше 2
                if (scale > 1)
                {
                    Debug.Log("Retina x2 scale activated");
                    scale = 2;
                    width /= scale;
                    height /= scale;
                }
                else
                {
                    scale = 1;
                }

                _screenScale = scale;
            }
            else
            {
                _screenScale = 1;
            }

            // Orthographic size of half the height, with the camera at (width/2, -height/2), puts
            // the view's top-left at world (0, 0) with y negative downward; at scale 2 on
            // 2048x1536 that is size 384 at (512, -384).
            hackCamera = hackCameraObject.gameObject.GetComponent<Camera>();
            hackCamera.clearFlags = CameraClearFlags.Color;
            hackCamera.nearClipPlane = 0.3f;
            hackCamera.farClipPlane = 5000f;
            hackCamera.depth = drawDepth - 1;
            // Зададим мировые координаты камере, чтобы верхний левый угол имел координаты (0,0)
            hackCamera.rect = new Rect(0, 0, 1, 1);
            hackCamera.orthographic = true;
            hackCamera.orthographicSize = height/2;
            hackCamera.transform.position = new Vector3(width/2, -height/2, -10f);
            hackCamera.cullingMask = 0;

            // Добавим к ней обертку.
            hackCameraObject.gameObject.AddComponent<UICameraHack>().main = this;

            uiCamera = normalCameraObject.gameObject.GetComponent<Camera>();
            uiCamera.clearFlags = CameraClearFlags.Color;
            uiCamera.nearClipPlane = 0.3f;
            uiCamera.farClipPlane = 5000f;
            uiCamera.depth = drawDepth;
            // Зададим мировые координаты камере, чтобы верхний левый угол имел координаты (0,0)
            uiCamera.rect = new Rect(0, 0, 1, 1);
            uiCamera.orthographic = true;
            uiCamera.orthographicSize = height/2;
            uiCamera.transform.position = new Vector3(width/2, -height/2, -10f);
            uiCamera.cullingMask = 0;
            // Добавим к ней обертку.
            normalCameraObject.gameObject.AddComponent<UICamera>().main = this;
            
            // И линию
            _lineMaterial = new Material(Shader.Find ("Hidden/SolidColor"));

            _meshes = new MeshRecord[INIT_MESH_VERTEX_STEPS];
            for (int i = 0; i < INIT_MESH_VERTEX_STEPS; i++)
            {
                _meshes[i] = new MeshRecord((i + 1) * MESH_VERTEX_STEP - 1);
            }

            // Создаем саму сцену
            _stage = new UIStage(width, height);

            hackSprite = new UISprite();
            // Being in the stage tree, the sprite is also reached by Draw's traversal, which is
            // why Draw hides it.
            _stage.AddChild(hackSprite);
        }

        void OnDestroy()
        {
            UIAtlasManager.Destroy();
            _stage.Destroy();
        }

        #region Work with frame-events

        /// <summary>
        /// Appends to the frame queue, reusing a pooled record when one exists past the current
        /// count. With upExecuting the record lists obj and then each ancestor up to the root;
        /// otherwise only obj. A null obj with upExecuting leaves the list empty, but the record is
        /// still queued.
        /// </summary>
        private void AddFrameEvent(EventBase e, UIObject obj, bool upExecuting)
        {
            EventRecord er;

            if (_events.Count <= _eventsToExecute)
            {
                er = new EventRecord();
                _events.Add(er);
            }
            else
            {
                er = _events[_eventsToExecute];
            }

            _eventsToExecute++;

            er.e = e;

            if (upExecuting)
            {
                while (obj != null)
                {
                    er.objects.Add(obj);
                    obj = obj._parent;
                }
            }
            else
            {
                er.objects.Add(obj);
            }
        }

        /// <summary>
        /// Runs queued records in the order they were added, then clears each object list so the
        /// record can be reused next frame.
        /// </summary>
        private void ExecuteFrameEvents()
        {
            for (int i = 0; i < _eventsToExecute; i++)
            {
                EventRecord er = _events[i];
                er.e.ExecuteEvent(er.objects);
                er.objects.Clear();
            }

            _eventsToExecute=0;
        }

        private class EventRecord
        {
            public EventBase e;
            public List<UIObject> objects = new List<UIObject>();
        }
        #endregion

        protected void Update()
        {
            float startTime = Time.realtimeSinceStartup;
            if (_checkMouseEvents)
            {
                // Screen pixels from the bottom-left become stage units from the top-left: at
                // scale 2 on a 1536-high screen, (200, 1500) gives (100, 750), then y = 768 - 750
                // = 18.
                _mousePosition = Input.mousePosition / _screenScale;
                _mousePosition.y = _stage._stageHeight - _mousePosition.y;

                // Null when nothing is hit; every mouse event this frame targets this object or
                // its chain.
                UIObject obj = _stage.HitTestPoint(_mousePosition);

                if (Input.GetMouseButton(0))
                {
                    // Down fires only on the first frame the button is held, while no press target
                    // is stored.
                    if (_leftMouseDownObject == null)
                    {
                        _leftMouseDownEvent.mousePos = _mousePosition;
                        AddFrameEvent(_leftMouseDownEvent, obj, true);
                        _leftMouseDownObject = obj;


                        // Pressing the left button also moves keyboard focus to the pressed
                        // object, so KeyDown and KeyUp go there next.
                        _stage.focusObject = _leftMouseDownObject;
                    }
                }
                else
                {
                    if (_leftMouseDownObject != null)
                    {
                        _leftMouseUpEvent.mousePos = _mousePosition;
                        // Up goes to the object under the cursor at release, which may differ from
                        // the pressed one.
                        AddFrameEvent(_leftMouseUpEvent, obj, true);

                        // Click goes to the nearest common ancestor of the press and release
                        // targets: press on a button's label and release on the button clicks the
                        // button; with no shared ancestor, no click fires.
                        UIObject clickObj = GetIntersectionObject(_leftMouseDownObject, obj);
                        if (clickObj != null)
                        {
                            _leftMouseClickEvent.mousePos = _mousePosition;
                            AddFrameEvent(_leftMouseClickEvent, clickObj, true);
                        }

                        _leftMouseDownObject = null;
                    }
                }

                // Right and middle buttons follow the left-button pattern but produce no click and
                // do not change focus.
                if (Input.GetMouseButton(1))
                {
                    if (_rightMouseDownObject == null)
                    {
                        _rightMouseDownEvent.mousePos = _mousePosition;
                        AddFrameEvent(_rightMouseDownEvent, obj, true);
                        _rightMouseDownObject = obj;
                    }
                }
                else
                {
                    if (_rightMouseDownObject != null)
                    {
                        _rightMouseUpEvent.mousePos = _mousePosition;
                        AddFrameEvent(_rightMouseUpEvent, obj, true);

                        _rightMouseDownObject = null;
                    }
                }

                if (Input.GetMouseButton(2))
                {
                    if (_middleMouseDownObject == null)
                    {
                        _middleMouseDownEvent.mousePos = _mousePosition;
                        AddFrameEvent(_middleMouseDownEvent, obj, true);
                        _middleMouseDownObject = obj;
                    }
                }
                else
                {
                    if (_middleMouseDownObject != null)
                    {
                        _middleMouseUpEvent.mousePos = _mousePosition;
                        AddFrameEvent(_middleMouseUpEvent, obj, true);

                        _middleMouseDownObject = null;
                    }
                }

                UIObject temp = obj;
                while (temp != null)
                {
                    _tempObjList.Add(temp);
                    temp = temp._parent;
                }


                _mouseOutEvent.mousePos = _mousePosition;
                // Backward loop so RemoveAt does not skip entries; each object that left the chain
                // gets MouseOut on itself alone, without bubbling.
                for (int i = _mouseMoveUpTree.Count - 1; i >= 0; i--)
                {
                    if (_tempObjList.IndexOf(_mouseMoveUpTree[i]) < 0)
                    {
                        AddFrameEvent(_mouseOutEvent, _mouseMoveUpTree[i], false);
                        _mouseMoveUpTree.RemoveAt(i);
                    }
                }

                _mouseOverEvent.mousePos = _mousePosition;
                // The chain is ordered hit object first, so iterating backward queues MouseOver
                // for outer ancestors before inner ones.
                for (int i = _tempObjList.Count - 1; i >= 0; i--)
                {
                    if (_mouseMoveUpTree.IndexOf(_tempObjList[i]) < 0)
                    {
                        AddFrameEvent(_mouseOverEvent, _tempObjList[i], false);
                        _mouseMoveUpTree.Add(_tempObjList[i]);
                    }
                }

                // Move fires only when the position differs from the last one sent, and bubbles
                // from the hit object.
                if (_mouseMoveEvent.mousePos != _mousePosition)
                {
                    _mouseMoveEvent.mousePos = _mousePosition;
                    AddFrameEvent(_mouseMoveEvent, obj, true);
                }


                _tempObjList.Clear();


                float scroll = Input.GetAxis("Mouse ScrollWheel");
                if (scroll != 0)
                {
                    _mouseScrollEvent.mousePos = _mousePosition;
                    _mouseScrollEvent.eventData = scroll;
                    AddFrameEvent(_mouseScrollEvent, obj, true);
                }
            }

            // Key checks run even without a mouse; released keys send KeyUp to the focus object
            // and its ancestors, iterating backward so removal is safe.
            for (int i = _downButtons.Count - 1; i >= 0; i--)
            {
                if (!Input.GetKey(_downButtons[i]))
                {
                    AddFrameEvent(new KeyboardEvent(EventType.KeyUp, _downButtons[i]), _stage.focusObject, true);
                    _downButtons.RemoveAt(i);
                }
            }

            if (Input.anyKeyDown)
            {
                for (int i = 0; i < tracedKeys.Length; i++)
                {
                    if (Input.GetKeyDown(tracedKeys[i]))
                    {
                        _downButtons.Add(tracedKeys[i]);
                        AddFrameEvent(new KeyboardEvent(EventType.KeyDown, tracedKeys[i]), _stage.focusObject, true);
                    }
                }
            }

            // Events run only after all input is gathered, in queue order: buttons, out, over,
            // move, scroll, then key up and key down.
            ExecuteFrameEvents();
            UnityTimer.Timer.Update();
            uiMainTime = Time.realtimeSinceStartup - startTime;
        }

        /// <summary>
        /// Reads _downButtons, so it reflects the state as of the last Update; AltGr is traced but
        /// not counted here.
        /// </summary>
        public bool isAltDown
        {
            get
            {
                return _downButtons.IndexOf(KeyCode.RightAlt) >= 0 ||
                       _downButtons.IndexOf(KeyCode.LeftAlt) >= 0;
            }
        }

        public bool isControlDown
        {
            get
            {
                return _downButtons.IndexOf(KeyCode.RightControl) >= 0 ||
                       _downButtons.IndexOf(KeyCode.LeftControl) >= 0;
            }
        }

        public bool isShiftDown
        {
            get
            {
                return _downButtons.IndexOf(KeyCode.RightShift) >= 0 ||
                       _downButtons.IndexOf(KeyCode.LeftShift) >= 0;
            }
        }

        /// <summary>
        /// Вернет пересечение двух деревьев объетов (ближайшего общего предка)
        /// Или вернет null если их нет.
        /// </summary>
        private UIObject GetIntersectionObject(UIObject obj1, UIObject obj2)
        {
            // For each ancestor of obj1, starting at obj1 itself, scan obj2's ancestor chain; the
            // first match is the nearest shared ancestor, costing up to depth1 × depth2 steps.
            while(obj1 != null)
            {
                UIObject temp = obj2;
                while(temp != null)
                {
                    if (temp == obj1) { return temp; }
                    temp = temp._parent;
                }
                obj1 = obj1._parent;
            }

            return null;
        }

        private float lastFrameTime;

        /// <summary>
        /// Advances tweens by real time since the previous call (or since Awake on the first call),
        /// so Time.timeScale does not affect them.
        /// </summary>
        internal void UpdateTweens()
        {
            var t = Time.realtimeSinceStartup;
            var dt = t - lastFrameTime;
            lastFrameTime = t;

            _tweenManager.Update(dt);
        }

        #region Rendering
        /// <summary>
        ///  ну очень временное решение.
        /// </summary>
        internal void DrawHack()
        {
            // EnterFrame is dispatched before anything is drawn; it pairs with ExitFrame at the
            // end of Draw only when DrawHack runs first in a frame.
            _stage.DispatchEvent(_enterFrameEvent);

            RenderObject(hackSprite);
            if (_currentMaterial != null) RenderCache();
        }

        /// <summary>
        /// Просто отрисовка
        /// </summary>
        internal void Draw()
        {
            // Hidden only during traversal, since RenderObject skips invisible children, then
            // restored afterwards.
            hackSprite.visible = false;
            RenderObject(_stage);
            hackSprite.visible = true;

            if (_currentMaterial != null) RenderCache();
            _stage.DispatchEvent(_exitFrameEvent);
        }

        /// <summary>
        /// Рекурсивно рисует объект только что указывать
        /// Выносить в отдельные функции нежелательно (вложенность вызовов огромна)
        /// </summary>
        private void RenderObject(UIObject obj)
        {
            if (obj._colorChanged) obj.UpdateColor();

            if (obj._transformChanged) obj.UpdateTransform();

            if (obj is UIContainer)
            {
                UIContainer cObj = obj as UIContainer;
                List<UIObject> list = cObj._children;

                int count = list.Count;
                for (int i = 0; i < count; i++)
                {
                    UIObject child = list[i];
                    if (child.visible)
                    {
                        RenderObject(child);
                    }
                }
            }
            else if (obj is UIDrawAbleObject)
            {
                UIDrawAbleObject dObj = obj as UIDrawAbleObject;

                if (dObj._visualTransformChanged) dObj.UpdateVisualTransform();

                if (dObj._imageCount > 0)
                {
                    if (_currentMaterial != null)
                    {
                        // Materials compare by reference: objects using A, A, B flush one batch of
                        // the two A objects before B opens a new one.
                        if (_currentMaterial != dObj.mat)
                        {
                            RenderCache();
                            _currentMaterial = dObj.mat;
                        }
                    }
                    else
                    {
                        _currentMaterial = dObj.mat;
                    }

                    _objectsToRender.Add(dObj);
                    _cacheImageCount += dObj._imageCount;
                }

                if (dObj.borders) DrawBorders(dObj);
            }
        }

        #region Debug method -- drawing borders
        /// <summary>
        /// Flushing first keeps GL line drawing in order with the mesh batches, and clearing the
        /// material forces the next drawable to open a fresh batch.
        /// </summary>
        private void DrawBorders(UIDrawAbleObject dObj)
        {
            if (_currentMaterial != null)
            {
                RenderCache();
                _currentMaterial = null;
            }
    
            _lineMaterial.SetColor("_Color", dObj.borderColor);
            _lineMaterial.SetPass(0);
            GL.Begin(GL.LINES);
            Vector3 p = dObj._p1;
            // Y is negated because stage y grows downward while world y runs negative below the
            // camera's top edge.
            p.y = -p.y;
            GL.Vertex(p);
            p = dObj._p2;
            p.y = -p.y;
            GL.Vertex(p);

            // GL.LINES takes vertex pairs, so each corner is sent twice to chain p1-p2, p2-p3,
            // p3-p4, p4-p1.
            GL.Vertex(p);
            p = dObj._p3;
            p.y = -p.y;
            GL.Vertex(p);

            GL.Vertex(p);
            p = dObj._p4;
            p.y = -p.y;
            GL.Vertex(p);

            GL.Vertex(p);
            p = dObj._p1;
            p.y = -p.y;
            GL.Vertex(p);
            GL.End();
        }
        #endregion

        /// <summary>
        /// Grows the pool to exactly requiredMeshIndex + 1 records and keeps the existing ones; a
        /// 2500-image batch gives index 25, so records 20 through 25 are created.
        /// </summary>
        private void IncreaseMeshBuffer(int requiredMeshIndex)
        {
            int oldLength = _meshes.Length;

            MeshRecord[] tempMeshRecord = new MeshRecord[requiredMeshIndex + 1];
            _meshes.CopyTo(tempMeshRecord, 0);
            _meshes = tempMeshRecord;

            for (int i = oldLength; i <= requiredMeshIndex; i++)
            {
                _meshes[i] = new MeshRecord((i + 1) * MESH_VERTEX_STEP - 1);
            }
        }

        private void RenderCache()
        {
            int meshIndex = _cacheImageCount / MESH_VERTEX_STEP;
            if (meshIndex >= _meshes.Length)
            {
                IncreaseMeshBuffer(meshIndex);
            }

            MeshRecord mr = _meshes[meshIndex];

            mr.imagesCount = _cacheImageCount;
            
            int vertexIndex = 0;

            int count = _objectsToRender.Count;
            for (int i = 0; i < count; i++)
            {
                UIDrawAbleObject dObj = _objectsToRender[i];

                Vector3[] vertices = dObj.vertices;
                Vector3[] meshVertices = mr.vertices;
				int vertices_len = vertices.Length;
                for (int j = 0; j < vertices_len; j++)
                {
                    meshVertices[j + vertexIndex] = vertices[j];
                }

                Vector2[] UV = dObj.UV;
                Vector2[] meshUV = mr.UV;
				int UV_len = UV.Length;
                for (int j = 0; j < UV_len; j++)
                {
                    meshUV[j + vertexIndex] = UV[j];
                }
                
                // Colour and UV2 are per vertex, so each image's four vertices get the object's
                // global colour and userMeshData.
                for (int j = 0; j < dObj._imageCount; j++)
                {
                    mr.colors[vertexIndex + j*4 + 0] = dObj._globalColor;
                    mr.colors[vertexIndex + j*4 + 1] = dObj._globalColor;
                    mr.colors[vertexIndex + j*4 + 2] = dObj._globalColor;
                    mr.colors[vertexIndex + j*4 + 3] = dObj._globalColor;
                    
                    mr.UV2[vertexIndex + j*4 + 0] = dObj.userMeshData;
                    mr.UV2[vertexIndex + j*4 + 1] = dObj.userMeshData;
                    mr.UV2[vertexIndex + j*4 + 2] = dObj.userMeshData;
                    mr.UV2[vertexIndex + j*4 + 3] = dObj.userMeshData;
                }
                
                vertexIndex += dObj._imageCount * 4;
            }

            mr.mesh.vertices = mr.vertices;
            mr.mesh.uv = mr.UV;
            mr.mesh.triangles = mr.triangles;
            mr.mesh.colors = mr.colors;
            mr.mesh.uv1 = mr.UV2;
            
            // SetPass binds the batch material, and DrawMeshNow draws immediately with the
            // identity matrix, so vertices are used as world coordinates.
            _currentMaterial.SetPass(0);
            Graphics.DrawMeshNow(mr.mesh, Matrix4x4.identity);

            // Resets the batch so the next drawable opens a new one.
            _objectsToRender.Clear();
            _cacheImageCount = 0;
            _currentMaterial = null;
        }
        #endregion
    }
}
